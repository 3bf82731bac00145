/*
 * Turns one var plus parallel arrays of values and executers into a set of orEEX_VarValueEquation
 * components on the same GameObject. Each value gets its own component, which uses Equal and owns
 * the executer at the same index. All the work happens in _Awake; Execute is empty, and the
 * generated components do the evaluating. With m_IsSameGroup they share m_GroupID, so after one
 * succeeds the others skip the rest of that frame.
 */
using UnityEngine;

namespace Origin
{
    /// <summary>
    /// ConditionEventExecuter Group
    /// it adds a set of orEEX_VarValueEquation, each calling the EEX that corresponds to its value.
    /// </summary>
    [AddComponentMenu("O/EEX/Default/Var Value Switch EEX(Script Order must < All of orXXX sript(Default is -19)")]
    public class orEEX_VarValueSwitchEEX : orConditionEventExecuter
    {
        /// <summary>
        /// Passed to every generated component as the var to compare.
        /// </summary>
        public orVar m_Var = null;                                                               //var obj
        /// <summary>
        /// When true, every generated component gets m_GroupID; when false, each keeps -1 and acts
        /// independently.
        /// </summary>
        public bool m_IsSameGroup = false;

        public string[] m_Values = null;                                                          //Compare Value correspond to m_EEXs
        public orConditionEventExecuter[] m_EEXs = null;

        public int m_GroupID = -1;

        //---------------------------------
        //   Init
        override protected void    _Awake      ()
        {
            if( this.m_Var == null )
            {
               Debug.LogError("Error: orEEX_VarValueSwitchEEX.m_Var == null, name: " + transform.parent.name + "/" + this.name) ;
               return ;
            }
            if( this.m_EEXs == null || this.m_Values == null )
            {
               Debug.LogError("Error: orEEX_VarValueSwitchEEX.m_EEXs or m_Values == null, name: " + transform.parent.name + "/" + this.name) ;
               return ;
            }
            if (this.m_EEXs.Length != this.m_Values.Length)
            {
                Debug.LogError("Error: orEEX_VarValueSwitchEEX.m_EEXs.len != m_Values.len, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            // Values must be distinct, and a duplicate stops setup before any component is added.
            // For example, {"1","2","1"} fails on the pair [0] and [2].
            for (int i = 0; i < this.m_Values.Length; i++)
            {
                for (int j = i + 1; j < this.m_Values.Length; j++)
                {
                    if (m_Values[i] == m_Values[j])
                    {
                        Debug.LogError("Error: orEEX_VarValueSwitchEEX.m_Values has same item [" + i + "] + [" + j + "], name: " + transform.parent.name + "/" + this.name);
                        return;
                    }
                }
            }
            for (int i = 0; i < this.m_EEXs.Length; i++)
            {
                if (m_EEXs[i] == null)
                {
                    Debug.LogError("Error: orEEX_VarValueSwitchEEX.m_EEXs[" + i + "] == null, name: " + transform.parent.name + "/" + this.name);
                    return;
                }
            }
            // add component orEEX_VarValueEquation
            for (int i = 0; i < this.m_Values.Length; i++)
            {
                // Index i maps m_Values[i] to m_EEXs[i]; with values {"0","1"} and the var holding
                // "1", only the second component's executer runs. A null result stops the loop,
                // and components already added stay in place.
                orEEX_VarValueEquation vvc = orEEX_VarValueEquation.AddComponent( gameObject, m_Var, m_Values[i], orVarValue_Equation.Operator.Equal, m_EEXs[i]);

                if (vvc == null)
                {
                    Debug.LogError("Error: orEEX_VarValueSwitchEEX.add compoennt[" + i + "] == null, name: " + transform.parent.name + "/" + this.name);
                    return;
                }

                if( m_IsSameGroup)
                {
                    // Set right after creation and before the new component's Start runs, so Start
                    // registers it under this group.
                    vvc.m_GroupID = m_GroupID ;
                }
            }
        }

        override public void Execute()
        {

        }
    }
}
