/*
 * Rewinds an assigned NGUI tweener with ResetToBeginning whenever it is executed; a missing
 * tweener is reported in _Awake and then turns each Execute into a no-op.
 */
using UnityEngine;

namespace Origin
{
    /// <summary>
    /// 检验条件, 动画渐变
    /// </summary>
    [AddComponentMenu("O/EEX/Tween_NGUI/Tween ResetToBeginning")]
    public class orEEX_NGUITween_ResetToBegining : orConditionEventExecuter
    {
        public UITweener m_TweenObj = null;

        protected override void _Awake()
        {
            if (m_TweenObj == null)
            {
                Debug.LogError("Error: orEEX_NGUITween_ResetToBeginning.m_TweenObj == null, name: " + name);
                return;
            }
        }

        public override void Execute()
        {
            // The null check is repeated here because _Awake only logs and does not disable the
            // component.
            if (m_TweenObj == null)
            {
                return;
            }
            m_TweenObj.ResetToBeginning();
        }
    }

}
