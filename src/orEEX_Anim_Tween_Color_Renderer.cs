/*
 * Forwards an execution request to m_TweenObj by calling its StartTween with this component, so
 * the public per-channel R, G, B and A settings (enable flag, begin and end value, duration,
 * finish executers) travel with the request. _Awake must find m_TweenObj assigned; otherwise it
 * logs an error and leaves the component uninitialized, and every later Execute returns without
 * doing anything.
 */
using UnityEngine;

namespace Origin
{
    /// <summary>
    /// 检验条件, 动画渐变到完成
    /// </summary>
    [AddComponentMenu("O/EEX/Tween/Anim Tween Color Renderer")]
    public class orEEX_Anim_Tween_Color_Renderer : orConditionEventExecuter
    {
        public orAnim_Tween_Color_Renderer m_TweenObj = null;

        public bool m_R_ = false;
        public float m_R_EndV = 1.0f;
        public float m_R_BeginV = 0.0f;
        public float m_R_Duration = 1.0f;
        public orConditionEventExecuter[] m_R_FinishEEXs = null;

        public bool m_G_ = false;
        public float m_G_EndV = 1.0f;
        public float m_G_BeginV = 0.0f;
        public float m_G_Duration = 1.0f;
        public orConditionEventExecuter[] m_G_FinishEEXs = null;

        public bool m_B_ = false;
        public float m_B_EndV = 1.0f;
        public float m_B_BeginV = 0.0f;
        public float m_B_Duration = 1.0f;
        public orConditionEventExecuter[] m_B_FinishEEXs = null;

        public bool m_A_ = false;
        public float m_A_EndV = 1.0f;
        public float m_A_BeginV = 0.0f;
        public float m_A_Duration = 1.0f;
        public orConditionEventExecuter[] m_A_FinishEEXs = null;

        /// <summary>
        /// Set only when _Awake finds m_TweenObj assigned. Execute checks it, so a missing
        /// reference is reported once in the log instead of failing on every call.
        /// </summary>
        bool mIsInited = false;

        protected override void _Awake()
        {
            if (m_TweenObj == null)
            {
                Debug.LogError("Error: orEEX_Anim_Tween_Color.m_TweenObj == null, name:  "
                    + transform.parent.name + "/" + name);
                return;
            }

            mIsInited = true;
        }

        public override void Execute()
        {
            if (!mIsInited)
            {
                return;
            }

            m_TweenObj.StartTween(this);
        }
    }

}
