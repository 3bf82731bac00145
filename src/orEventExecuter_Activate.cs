/*
 * Sets every assigned GameObject in m_Objects to the same active state, m_SetIsActive, when
 * Execute runs.
 */
using UnityEngine;

namespace Origin
{
    public class orEventExecuter_Activate : orConditionEventExecuter
    {
        /// <summary>
        /// Must itself be assigned, since both methods read its Length.
        /// </summary>
        public GameObject[] m_Objects;
        public bool m_SetIsActive = true;

        protected override void _Awake()
        {
            // Null entries are only logged here; Execute skips them.
            for (int i = 0; i < m_Objects.Length; ++i)
            {
                if (m_Objects[i] == null)
                {
                    Debug.LogError("Error: orEventExecuter_Activate.m_Objects[" + i + " == null, name: " + this.transform.parent.name + "/" + this.name);
                }
            }
        }

        public override void Execute()
        {
            for (int i = 0; i < m_Objects.Length; ++i)
            {
                if (m_Objects[i] == null) continue;
                // Running again with the same value leaves each object as it is.
                m_Objects[i].SetActive(m_SetIsActive);
            }
        }
    }
}
