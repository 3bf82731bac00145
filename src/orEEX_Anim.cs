/*
 * A condition-event executer that, when Execute runs, plays a named state on the assigned
 * Animator. It either starts the state the default way or starts it on a chosen layer at a chosen
 * normalized time. _Awake only logs a missing Animator.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Anim/Anim")]
    public class orEEX_Anim : orConditionEventExecuter
    {
        /// <summary>
        /// Selects which Animator.Play overload Execute calls.
        /// </summary>
        public enum Oper 
        {
            Play,
            PlayNormalizeTime,
        }

        public Animator m_Animator;
        public string m_StateName;
        public Oper m_Oper = Oper.Play;
        public int m_Layer;
        /// <summary>
        /// Start position inside the state, used only by PlayNormalizeTime. 0 is the beginning and
        /// 0.5 is halfway through the state's length.
        /// </summary>
        public float m_NormalizeTime;

        protected override void _Awake()
        {
            if (m_Animator == null)
            {
                Debug.LogError("Error: orEventExecuter_PlayAnim.m_Animator == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            switch(m_Oper)
            {
                case Oper.Play:
                    {
                        m_Animator.Play(m_StateName);
                    }
                    break;

                case Oper.PlayNormalizeTime:
                    {
                        m_Animator.Play(m_StateName, m_Layer, m_NormalizeTime);
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
