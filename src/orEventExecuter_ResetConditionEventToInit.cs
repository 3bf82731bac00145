/*
 * Resets condition events to their initial state when Execute runs, passing on whether their
 * variables are reset as well. A single event and a list can be used together. _Awake logs when
 * neither is given and for each empty list slot.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Default/Reset CE To Init")]
    public class orEventExecuter_ResetConditionEventToInit : orConditionEventExecuter
    {
        public orConditionEvent m_ConditionEventObj;
        public orConditionEvent[] m_Objs;
        public bool m_IsResetVarsToInit = true;

        protected override void _Awake()
        {
            // The check only logs when there is no single event and the list is empty. A list with
            // entries passes even if those entries are null.
            if (m_ConditionEventObj == null
                && m_Objs.Length == 0)
            {
                Debug.LogError("Error: orEventExecuter_ResetConditionEventToInit.m_ConditionEventObj == null, name: " + this.transform.parent.name + "/" + this.name);
            }

            foreach (orConditionEvent ce in m_Objs)
            {
                if (ce == null)
                {
                    Debug.LogError("Error: orEventExecuter_ResetConditionEventToInit.m_Objs[xx] == null, name: " + this.transform.parent.name + "/" + this.name);
                }
            }
        }

        public override void Execute()
        {
            if (m_ConditionEventObj != null)
            {
                m_ConditionEventObj.ResetToInit(m_IsResetVarsToInit);
            }

            foreach(orConditionEvent ce in m_Objs)
            {
                // List entries that are inactive or disabled are skipped, while
                // m_ConditionEventObj is reset regardless of its state.
                if(ce != null && ce.isActiveAndEnabled)
                {
                    ce.ResetToInit(m_IsResetVarsToInit);
                }
            }
        }
    }
}
