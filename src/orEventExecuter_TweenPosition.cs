/*
 * Moves a target transform along with an NGUI TweenPosition by copying the tween object's position
 * onto the target every frame while the tween plays. The start and end points come from two other
 * transforms at the moment Execute runs. The target, the tween, the start and the end can each be
 * set directly, or found by a GameObject name held in an orVar. _Awake validates the references
 * and prepares a directly assigned tween. Execute resolves any names and restarts the tween.
 * Update does the copying, and OnTweenFinished does a last copy and then runs the finish
 * executers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    [AddComponentMenu("O/EEX/Tween_NGUI/TweenPosition")]
    public class orEventExecuter_TweenPosition : orConditionEventExecuter
    {
        /// <summary>
        /// Chooses whether the start point, the end point and the copied value use world position
        /// or localPosition.
        /// </summary>
        public enum Mode
        {
            World,
            Local,
        }
        /// <summary>
        /// For each slot, TransformObj uses the inspector reference directly. VarObj finds a
        /// GameObject, by the name in the paired orVar's m_VarValue, when Execute runs.
        /// </summary>
        public enum TargetType
        {
            TransformObj,
            VarObj,
        }
        public string m___________ = string.Empty;
        public Mode m_Mode = Mode.World;

        /// <summary>
        /// Transform that is moved to follow the tween.
        /// </summary>
        public TargetType m_ObjType = TargetType.TransformObj;
        public Transform m_ObjT = null;
        public orVar m_ObjT_ObjNameVar = null;

        /// <summary>
        /// The NGUI tween that does the animating; its own transform's position is what gets copied
        /// to the target.
        /// </summary>
        public TargetType m_TweenPositionObjType = TargetType.TransformObj;
        public TweenPosition m_TweenPositionObj = null;
        public orVar m_TweenPositionObj_ObjNameVar = null;

        public TargetType m_FromType = TargetType.TransformObj;
        public Transform m_From = null;
        public orVar m_From_ObjNameVar = null;

        public TargetType m_TargetType = TargetType.TransformObj;
        public Transform m_To = null;
        public orVar m_To_ObjNameVar = null;

        /// <summary>
        /// Executers run after the tween finishes; _Awake copies them into mFinishEEXs through
        /// Util_InitEEXs.
        /// </summary>
        public orConditionEventExecuter[] m_FinishEEXs = null;
        List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        /// <summary>
        /// Transform of the tween object, read by Update. It is set in _Awake in TransformObj mode
        /// and in Execute in VarObj mode.
        /// </summary>
        Transform mTweenT = null;
        /// <summary>
        /// Update copies only while mIsPlay is true and mIsFinished is false. Execute sets that
        /// state and OnTweenFinished ends it.
        /// </summary>
        bool mIsPlay  =false;
        bool mIsFinished=false;
        /// <summary>
        /// Missing references are only logged, and validation continues, except for the tween slot,
        /// where it returns early.
        /// </summary>
        protected override void _Awake()
        {
            if (m_FinishEEXs != null)
                if (!orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
                    Debug.LogError("Error: orEventExecuter_TweenPosition.m_FinishEEXs init failed, name: " + name);

            if (m_FromType == TargetType.TransformObj && m_From == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_From == null, name: " + name);
            }
            if (m_FromType == TargetType.VarObj && m_From_ObjNameVar == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_From_ObjNameVar == null, name: " + name);
            }
            if (m_TargetType == TargetType.TransformObj && m_To == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_To == null, name: " + name);
            }
            if (m_TargetType == TargetType.VarObj && m_To_ObjNameVar == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_To_ObjNameVar == null, name: " + name);
            }

            if (m_ObjType == TargetType.TransformObj && m_ObjT == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_ObjT == null, name: " + name);
            }
            if (m_ObjType == TargetType.VarObj && m_ObjT_ObjNameVar == null)
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_ObjT_ObjNameVar == null, name: " + name);
            }

            // A directly assigned tween is disabled so it doesn't play on its own before Execute,
            // and its finish callback is registered here once.
            if (m_TweenPositionObjType == TargetType.TransformObj)
            {
                if (m_TweenPositionObj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.m_TweenPositionObj == null, name: " + name);
                    return;
                }
                mTweenT = m_TweenPositionObj.transform;
                m_TweenPositionObj.enabled = false;
                m_TweenPositionObj.AddOnFinished(OnTweenFinished);
            }
            else
            {
                // In VarObj mode the tween is found, and its callback registered, in Execute
                // instead.
                if (m_TweenPositionObj_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.m_TweenPositionObj_ObjNameVar == null, name: " + name);
                    return;
                }
            }

        }
        /// <summary>
        /// Nothing is copied until both the target and the tween are known; in VarObj mode that is
        /// only after the first Execute.
        /// </summary>
        void Update()
        {
            if (m_ObjT == null || m_TweenPositionObj == null)
                return;

            if (mIsPlay && !mIsFinished)
            {
                if (m_Mode == Mode.World)
                    m_ObjT.position = mTweenT.position;
                else
                    m_ObjT.localPosition = mTweenT.localPosition;
            }
        }

        /// <summary>
        /// Resolves any name-based slots, then restarts the tween from the From point to the To
        /// point. A failed lookup logs and returns before the tween is touched, so a run already in
        /// progress keeps going.
        /// </summary>
        public override void Execute()
        {
            if (!enabled)
                return;

            // Found transforms overwrite the inspector fields, so each Execute looks them up again
            // using the variable's current value.
            if (m_ObjType == TargetType.VarObj)
            {
                if (m_ObjT_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_ObjT_ObjNameVar == null, name: " + name);
                    return;
                }
                GameObject obj = GameObject.Find(m_ObjT_ObjNameVar.m_VarValue);
                if (obj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_ObjT_ObjNameVar:" + m_ObjT_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }
                m_ObjT = obj.transform;
            }

            if (m_FromType == TargetType.VarObj)
            {
                if (m_From_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_From_ObjNameVar == null, name: " + name);
                    return;
                }
                GameObject obj = GameObject.Find(m_From_ObjNameVar.m_VarValue);
                if (obj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_From_ObjNameVar:" + m_From_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }
                m_From = obj.transform;
            }
            if (m_TargetType == TargetType.VarObj)
            {
                if (m_To_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_To_ObjNameVar == null, name: " + name);
                    return;
                }
                GameObject obj = GameObject.Find(m_To_ObjNameVar.m_VarValue);
                if (obj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_To_ObjNameVar:" + m_To_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }
                m_To = obj.transform;
            }

            if (m_TweenPositionObjType == TargetType.VarObj)
            {
                if (m_TweenPositionObj_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_TweenPositionObj_ObjNameVar == null, name: " + name);
                    return;
                }
                GameObject obj = GameObject.Find(m_TweenPositionObj_ObjNameVar.m_VarValue);
                if (obj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_TweenPositionObj_ObjNameVar:" + m_TweenPositionObj_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }
                // The named object must carry a TweenPosition component itself; a component on a
                // child is not found.
                m_TweenPositionObj = obj.GetComponent<TweenPosition>();
                if (m_TweenPositionObj == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find <TweenPosition>Component at obj:" + m_TweenPositionObj_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }

                mTweenT = m_TweenPositionObj.transform;
                // This runs on every Execute in VarObj mode; AddOnFinished skips a callback the
                // tween already holds, so repeated calls keep it once.
                m_TweenPositionObj.AddOnFinished(OnTweenFinished);
            }


            // Reached with a null tween only in TransformObj mode, when no tween was assigned.
            if (m_TweenPositionObj == null)
                return;

            // Rewinds before the endpoints are set, so a repeated Execute starts from the
            // beginning even mid-play or after finishing.
            m_TweenPositionObj.ResetToBeginning();
            // Endpoints are read from the From and To transforms at this moment; if those move
            // later, the tween keeps the values captured here.
            if (m_Mode == Mode.World)
            {
                m_TweenPositionObj.to = m_To.position;
                m_TweenPositionObj.from = m_From.position;
            }
            else
            {
                m_TweenPositionObj.to = m_To.localPosition;
                m_TweenPositionObj.from = m_From.localPosition;
            }
            // Enabling lets the tween advance each frame, since _Awake disabled it.
            m_TweenPositionObj.enabled = true;
            m_TweenPositionObj.PlayForward();

            mIsPlay = true;
            mIsFinished = false;
        }
        /// <summary>
        /// Called by the tween when it completes, as registered through AddOnFinished.
        /// </summary>
        void OnTweenFinished()
        {
            Update(); // copies the last value before the copy stops
            // Stops further copying in Update before the finish executers run.
            mIsPlay = false;
            mIsFinished = true;

            orEEXBase.Util_ExecuteEEX(mFinishEEXs);
        }
    }
}
