/*
 * Sets or resets a named trigger parameter on the assigned Animator when Execute runs, so events
 * can drive transitions that wait on that trigger. _Awake only logs a missing Animator.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Anim/Anim Trigger")]
    public class orEEX_AnimTrigger : orConditionEventExecuter
    {
        /// <summary>
        /// SetTrigger arms the trigger until a transition consumes it. ResetTrigger clears an armed
        /// trigger so it starts no transition.
        /// </summary>
        public enum Oper 
        {
            SetTrigger,
            ResetTrigger,
        }

        public Animator m_Animator;
        public string m_TriggerName;
        public Oper m_Oper = Oper.SetTrigger;

        protected override void _Awake()
        {
            if (m_Animator == null)
            {
                Debug.LogError("Error: orEventExecuter_PlayAnim.m_Animator == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            // Disabling this component is enough to mute it, even when its caller still invokes
            // Execute.
            if (this.enabled == false)
            {
                return;
            }

            switch(m_Oper)
            {
                case Oper.SetTrigger:
                    {
                        m_Animator.SetTrigger(m_TriggerName);
                    }
                    break;

                case Oper.ResetTrigger:
                    {
                        m_Animator.ResetTrigger(m_TriggerName);
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
