/*
 * Plays a named Animator state and writes the state name to the console each time Execute runs.
 */
using UnityEngine;

namespace Origin
{
    public class orEventExecuter_PlayAnim : orConditionEventExecuter
    {
        /// <summary>
        /// Must be set before Execute runs; _Awake only logs when it is missing.
        /// </summary>
        public Animator m_Animator;
        public string m_StateName;

        protected override void _Awake()
        {
            if(m_Animator == null)
            {
                Debug.LogError("Error: orEventExecuter_PlayAnim.m_Animator == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            m_Animator.Play(m_StateName);
            Debug.Log(m_StateName);
        }
    }
}
