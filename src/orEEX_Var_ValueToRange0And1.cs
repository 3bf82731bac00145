/*
 * Reads a number from an orVar, maps it linearly from the range m_Min to m_Max onto 0 to 1, and
 * writes the result to another orVar. Values outside the range are either dropped or clamped to
 * the nearer bound, with a separate force flag for each side. _Awake requires both variables and
 * m_Min below m_Max, and Execute does nothing otherwise.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Default/Var Value to Range 0 and 1")]
    public class orEEX_Var_ValueToRange0And1 : orConditionEventExecuter
    {
        public orVar m_Value;
        public float m_Min;
        public float m_Max = 1f;
        public bool m_IsForceValueToMin;
        public bool m_IsForceValueToMax;
        public orVar m_Result;
        public bool m_IsCallVarEEX;

        /// <summary>
        /// Set only when all three checks in _Awake pass.
        /// </summary>
        private bool mIsInit = false;

        protected override void _Awake()
        {
            if (m_Value == null)
            {
                Debug.LogError("Error: orEEX_Var_ValueToRange.Value == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_Min >= m_Max)
            {
                Debug.LogError("Error: orEEX_Var_ValueToRange.m_Min >= m_Max, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_Result == null)
            {
                Debug.LogError("Error: orEEX_Var_ValueToRange.m_Result == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            mIsInit = true;
        }

        public override void Execute()
        {
            if (mIsInit == false)
            {
                return;
            }

            float value = 0f;
            // Text that does not parse ends the call. float.TryParse uses the current culture, so
            // the decimal mark in the variable must match it.
            if (float.TryParse(m_Value.m_VarValue, out value) == false)
            {
                return;
            }

            // Each bound is handled on its own, so one side can clamp while the other drops the
            // value.
            if (value < m_Min)
            {
                if (m_IsForceValueToMin == false)
                {
                    return;
                }
                else
                {
                    value = m_Min;
                }
            }

            if (value > m_Max)
            {
                if (m_IsForceValueToMax == false)
                {
                    return;
                }
                else
                {
                    value = m_Max;
                }
            }

            float theMin = m_Min;
            float theMax = m_Max;
            
            // This branch shifts the range to start at 0. For example, with m_Min -2, m_Max 2 and
            // value 0, value becomes 2 and theMax becomes 4, giving 0.5.
            if (m_Min < 0f)
            {
                theMin = 0f;
                value = value - m_Min;
                theMax = theMax - m_Min;
                value = value / (theMax - theMin);
            }
            else
            {
                // For example, with m_Min 10, m_Max 20 and value 15, the result is 5 / 10 = 0.5.
                value = (value - m_Min) / (theMax - theMin);
            }

            if (m_IsCallVarEEX)
            {
                // This path passes the float itself, while the other path stores its ToString
                // text.
                m_Result.SetValueWithEEX(value);
            }
            else
            {
                m_Result.SetValue(value.ToString());
            }
        }
    }
}
