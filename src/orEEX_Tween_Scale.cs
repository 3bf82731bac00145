/*
 * Plays an NGUI TweenScale on a helper object and copies the helper's localScale onto m_ObjT every
 * frame while it plays. _Awake sets up the finish EEX list, disables the tween and registers the
 * finish callback. Execute takes the from and to scales from two reference transforms and plays
 * forward. When the tween finishes, the callback copies the last scale, stops the copying and runs
 * the finish EEXs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    //******************
    [AddComponentMenu("O/EEX/Tween_NGUI/TweenScale")]
    //******************
    public class orEEX_Tween_Scale : orConditionEventExecuter
    {
        public Transform m_ObjT;
        public TweenScale m_TweenObj;
        public Transform m_From; //from value
        public Transform m_To; //destination value
        public orConditionEventExecuter[] m_FinishEEXs;

        //********
        List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();
        /// <summary>
        /// Transform of the tweened helper object; its scale is what gets copied.
        /// </summary>
        Transform mTweenT;
        bool mIsPlay = false;
        /// <summary>
        /// Stops the per-frame copy after the finish callback, until the next Execute.
        /// </summary>
        bool mIsFinished = false;
        //************
        protected override void _Awake()
        {
            // Fills mFinishEEXs from m_FinishEEXs; a failure is only logged and the rest of _Awake
            // still runs.
            if (m_FinishEEXs != null)
            {
                if (orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs) == false)
                {
                    Debug.LogError("Error: orEEX_Tween_Scale.m_FinishEEXs init failed, name: " + name);
                }
            }
            //******************
            if (m_From == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_From == null, name: " + name);
            }
            if (m_To == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_To == null, name: " + name);
            }
            if (m_ObjT == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_ObjT == null, name: " + name);
            }
            if (m_TweenObj == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_TweenPositionObj == null, name: " + name);
                return;
            }
            //*** success
            mTweenT = m_TweenObj.transform;
            // Disabling keeps the tween from moving until Execute turns it on.
            m_TweenObj.enabled = false;
            //add delegate
            m_TweenObj.AddOnFinished(OnTweenFinished);
        }
        void Update()
        {
            if (m_ObjT == null || m_TweenObj == null)
            {
                return;
            }

            // Copies only between Execute and the finish callback.
            if (mIsPlay && mIsFinished == false)
            {
                m_ObjT.localScale = mTweenT.localScale;
            }
        }
        //*************
        public override void Execute()
        {
            //********
            if (m_TweenObj == null)
            {
                return;
            }
            // Reset comes first, then both ends are taken again from the reference transforms, so
            // moving those transforms changes the next run.
            m_TweenObj.ResetToBeginning();
            m_TweenObj.to = m_To.localScale;
            m_TweenObj.from = m_From.localScale;
            m_TweenObj.enabled = true;

            m_TweenObj.PlayForward();
            mIsPlay = true;
            mIsFinished = false;
        }
        void OnTweenFinished()
        {
            // mIsPlay is still true here, so this Update call passes its check.
            Update(); // copies the last value before the copy stops
            mIsPlay = false;
            mIsFinished = true;
            orEEXBase.Util_ExecuteEEX(mFinishEEXs);
        }
    }
}
