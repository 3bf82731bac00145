/*
 * Scales an object toward a target scale with NGUI's TweenScale and runs finish executers when the
 * tween ends. The target comes from a constant vector or from another Transform's localScale. The
 * start is the object's current scale unless m_From_ supplies a constant or a Transform's scale
 * instead. _Awake validates the references and prepares the executers, and Execute reads the
 * scales at call time, configures the tween and raises mIsPlay. Update then starts playback, runs
 * the executers after the finish callback and fires a pending m_AutoExecute request.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// 检验条件, 动画渐变
    /// </summary>
    [AddComponentMenu("O/EEX/Tween_NGUI/TweenScale 2")]
    public class orEEX_NGUITween_Scale : orConditionEventExecuter
    {
        public GameObject m_Obj = null;

        public UITweener.Style m_Sytle = UITweener.Style.Once;
        public float m_Duration = 0.0f;

        /// <summary>
        /// ConstVar uses the vector field. Transform reads the referenced Transform's localScale
        /// when Execute runs, so later changes to it are picked up.
        /// </summary>
        public enum ParamMode
        {
            ConstVar,
            Transform,
        }

        public string m_To_______ = "------To-------";
        public ParamMode m_To_Mode = ParamMode.ConstVar;
        public Vector3 m_To_C = Vector3.one;
        public Transform m_To_T = null;

        public string m_From_______ = "------From-------";
        public bool m_From_ = false;
        public ParamMode m_From_Mode = ParamMode.ConstVar;
        public Vector3 m_From_C = Vector3.one;
        public Transform m_From_T = null;

        public string m_________ = "Call EEXs Only [Sytle == Once]";
        public orConditionEventExecuter[] m_FinishEEXs = null;
        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        /// <summary>
        /// When true, the next Update clears it and calls Execute once. The tween it starts then
        /// plays one frame later, because the play step in Update runs before this check.
        /// </summary>
        public bool m_AutoExecute = false;

        private TweenScale mTweenObj = null;

        bool mIsInited = false;
        bool mIsCallEEXs = false;

        public orEEX_NGUITween_Scale()
            : base()
        {

        }

        protected override void _Awake()
        {
            if (m_Obj == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_ObjT == null, name: " + name);
                return;
            }
            if (m_From_ && m_From_Mode == ParamMode.Transform && m_From_T == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_From_T == null, name: " + name);
                return;
            }
            if (m_To_Mode == ParamMode.Transform && m_To_T == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.m_To_T == null, name: " + name);
                return;
            }
            if (m_FinishEEXs != null)
            {
                if (!orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
                {
                    Debug.LogError("Error: orEEX_Tween_Scale.m_FinishEEXs init failed, name: " + name);
                    return;
                }
            }

            mIsInited = true;
        }

        bool mIsPlay = false;
        void Update()
        {
            // No mIsInited check is needed here: mIsPlay is only set by an Execute that passed it,
            // and mIsCallEEXs only by the callback that Execute registers.
            if (mIsPlay)
            {
                mIsPlay = false;
                mTweenObj.PlayForward();
            }

            if (mIsCallEEXs)
            {
                mIsCallEEXs = false;

                if (m_FinishEEXs == null || m_FinishEEXs.Length <= 0)
                {
                    mFinishEEXs = null;
                    return;
                }

                orEEXBase.Util_ExecuteEEX(mFinishEEXs);
            }

            if (m_AutoExecute)
            {
                m_AutoExecute = false;
                Execute();
            }
        }

        public override void Execute()
        {
            if (!mIsInited)
            {
                return;
            }

            Vector3 to_v = m_To_C;
            if (m_To_Mode == ParamMode.Transform)
            {
                to_v = m_To_T.localScale;
            }

            mTweenObj = TweenScale.Begin(m_Obj, m_Duration, to_v);
            if (mTweenObj == null)
            {
                Debug.LogError("Error: orEEX_Tween_Scale.mTweenObj == null, name: " + name);
                return;
            }

            // Example: with m_From_ off and the object at scale (1,1,1), a To Transform at (2,2,2)
            // tweens from (1,1,1) to (2,2,2). With m_From_ on and m_From_C at (0,0,0), it tweens
            // from (0,0,0) instead.
            mTweenObj.from = m_Obj.transform.localScale;
            if (m_From_)
            {
                Vector3 from_v = m_From_C;
                if (m_From_Mode == ParamMode.Transform)
                {
                    from_v = m_From_T.localScale;
                }
                mTweenObj.from = from_v;
            }

            mTweenObj.style = m_Sytle;
            // Replaces earlier finish callbacks on the reused TweenScale, so only this component
            // is notified.
            mTweenObj.SetOnFinished(this.OnTweenFinished);

            mIsPlay = true;
        }

        void OnTweenFinished()
        {
            mIsCallEEXs = true;
        }
    }

}
