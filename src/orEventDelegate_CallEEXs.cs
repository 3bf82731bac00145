/*
 * On Start, gathers the executers and checks that every var is present and has a value at the same
 * index. CallEvent then runs the executers and assigns the values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    [AddComponentMenu("O/EEX/EventDelegate Call EEXs")]
    public class orEventDelegate_CallEEXs : MonoBehaviour
    {
        public orConditionEventExecuter[] m_EEXs;
        public orVar[] m_Vars;
        public string[]m_Vars_Value;
        public bool m_Vars_IsCallEEX;

        bool mIsInited = false;
        List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();


        void Start()
        {
            // Each failed check logs and returns before mIsInited is set, which leaves CallEvent
            // inert.
            if (!orEEXBase.Util_InitEEXs(m_EEXs, mEEXs))
            {
                Debug.LogError("Error: orEventDelegate_CallEEXs.Init m_EEXs failed, name: " + transform.parent.name + "/" + name);
                return;
            }
            if (!orEEXBase.Util_InitVars(m_Vars))
            {
                Debug.LogError("Error: orEventDelegate_CallEEXs.Init m_Vars failed, name: " + transform.parent.name + "/" + name);
                return;
            }
            // m_Vars_Value[i] is assigned to m_Vars[i], so the lengths must match.
            if (m_Vars.Length != m_Vars_Value.Length)
            {
                Debug.LogError("Error: orEventDelegate_CallEEXs.m_Vars.Length != m_Vars_Value.Length failed, name: " + transform.parent.name + "/" + name);
                return;
            }
            mIsInited = true;

        }

        void CallEvent()
        {
            if (!mIsInited) return ;
            // Executers run before the vars change, so they see the old var values.
            orEEXBase.Util_ExecuteEEX(mEEXs);
            orEEXBase.Util_SetVars( m_Vars, m_Vars_Value,  m_Vars_IsCallEEX);
        }
    }
}
