/*
 * Turns the assigned Animator component on or off, as set by m_Enable, each time Execute runs. A
 * missing Animator is logged at wake and skipped at execute.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Anim/Anim Component Enable")]
    public class orEEX_AnimComponentEnable : orConditionEventExecuter
    {
        public Animator m_Animator;
        /// <summary>
        /// Written to Animator.enabled. The GameObject's own active state is not touched.
        /// </summary>
        public bool m_Enable;

        protected override void _Awake()
        {
            if (m_Animator == null)
            {
                Debug.LogError("Error: orEEX_AnimComponentEnable.m_Animator == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            if (m_Animator != null)
            {
                m_Animator.enabled = m_Enable;
            }
        }
    }
}
