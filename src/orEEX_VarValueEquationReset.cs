/*
 * Resets the orVarValue_Equation referenced by m_Equation each time it is executed. A missing
 * reference is logged once in _Awake, and Execute then silently does nothing.
 */
using UnityEngine;

namespace Origin
{
    /// <summary>
    /// ConditionEventExecuter 
    /// reset a var value equation
    /// </summary>
    [AddComponentMenu("O/EEX/Default/Reset Var Value Equation")]
    public class orEEX_VarValueEquationReset : orConditionEventExecuter
    {
        //-----------------------
        public        orVarValue_Equation               m_Equation = null;


        override protected void    _Awake      ()
        {
            if( m_Equation == null)
                Debug.LogError("Error: orEEX_VarValueEquationReset.m_Equation == null, name: " + transform.parent.name + "/" + this.name ) ;
        }

        override public   void     Execute     ()
        {
            if (m_Equation != null)
                m_Equation.Reset();
        }
    }
}
