/*
 * Tweens the color of one target object through NGUI's TweenColor and runs a set of executers when
 * the tween finishes. Start resolves the target, either the assigned object or one found by the
 * name held in m_ObjNameVar, and prepares the finish executers. Any failure there leaves mIsInited
 * false, so Execute and Update do nothing. Execute configures the tween and only raises mIsPlay,
 * and the finish callback only raises mIsCallEEXs. Update acts on both flags on the next frame, so
 * playback and the finish executers always run inside Update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// 检验条件, 动画渐变
    /// </summary>
    [AddComponentMenu("O/EEX/Tween_NGUI/Color")]
    public class orEEX_NGUITween_Color : orConditionEventExecuter
    {
        public string m__________ = string.Empty;

        /// <summary>
        /// Obj tweens m_ObjT as assigned; ObjName replaces m_ObjT in Start with the object found by
        /// m_ObjNameVar's value.
        /// </summary>
        public enum Mode
        {
            Obj,
            ObjName,
        }

        public Mode m_Mode = Mode.Obj;
        public GameObject m_ObjT = null;
        public orVar m_ObjNameVar = null;

        public Color m_To = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public float m_Duration = 1.0f;
        public bool m_IgnoreTimeScale = false;

        public UITweener.Style m_Sytle = UITweener.Style.Once;
        public string m_________ = "Call EEXs Only [Sytle == Once]";
        public orConditionEventExecuter[] m_FinishEEXs = null;
        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        TweenColor mTweenColor = null;

        public orEEX_NGUITween_Color()
            : base()
        {

        }

        bool mIsCallEEXs = false;
        bool mIsInited = false;
        protected override void _Awake()
        {
        }

        void Start()
        {
            if (m_FinishEEXs != null)
            {
                if (!orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
                {
                    Debug.LogError("Error: orEEX_TweenRotation.m_FinishEEXs init failed, name: " + name);
                    return;
                }
            }

            if (m_Mode == Mode.Obj && m_ObjT == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_ObjT == null, name: " + name);
                return;
            }
            if (m_Mode == Mode.ObjName)
            {
                if (m_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEEX_TweenRotation.m_ObjNameVar == null, name: " + name);
                    return;
                }
                // The lookup happens once in Start, so changing the variable afterwards does not
                // retarget the tween.
                m_ObjT = GameObject.Find(m_ObjNameVar.m_VarValue);
                if (m_ObjT == null)
                {
                    Debug.LogError("Error: orEEX_TweenRotation.can't find obj name:" + m_ObjNameVar.m_VarValue + ", name: " + name);
                    return;
                }
            }

            mIsInited = true;
        }

        bool mIsPlay = false;

        /// <summary>
        /// 在 Unity 中 Update , 跟 MonoBehaviour 有关
        /// </summary>
        void Update()
        {
            if (!mIsInited)
            {
                return;
            }

            if (mIsPlay)
            {
                mIsPlay = false;
                mTweenColor.PlayForward();
            }

            if (mIsCallEEXs)
            {
                mIsCallEEXs = false;

                // With no finish executers configured, the prepared list is dropped and this
                // Update ends early.
                if (m_FinishEEXs == null || m_FinishEEXs.Length <= 0)
                {
                    mFinishEEXs = null;
                    return;
                }

                orEEXBase.Util_ExecuteEEX(mFinishEEXs);
            }
        }

        public override void Execute()
        {
            if (!mIsInited)
            {
                return;
            }

            // TweenColor.Begin gets or adds the TweenColor on the target, so repeated Execute
            // calls reconfigure the same tween rather than stacking new ones.
            mTweenColor = TweenColor.Begin(m_ObjT, m_Duration, m_To);
            if (mTweenColor == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.Execute().mTweenColor = null init failed, name: " + name);
                return;
            }

            mTweenColor.style = m_Sytle;
            mTweenColor.ignoreTimeScale = m_IgnoreTimeScale;

            // SetOnFinished replaces any earlier finish callbacks on this tween, so only this
            // component is notified.
            mTweenColor.SetOnFinished(this.OnTweenFinished);

            mIsPlay = true;
        }

        void OnTweenFinished()
        {
            mIsCallEEXs = true;
        }
    }
}
