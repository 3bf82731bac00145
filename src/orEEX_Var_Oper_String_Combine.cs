/*
 * Builds a string from m_PrefixStr, then the current value of each non-null var in m_StrVars in
 * array order, then m_PostfixStr. It stores that string in m_ResultVar on each Execute. _Awake
 * logs a missing result var or a null entry; Execute skips null entries and does nothing without a
 * result var.
 */
using System;
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// ConditionEventExecuter 
	/// combine var strings into a result var
	/// </summary>
    [AddComponentMenu("O/EEX/Default/Var Oper String Combine ")]
    public class orEEX_Var_Oper_String_Combine : orConditionEventExecuter
	{
		//-----------------------
        public  orVar                       m_ResultVar             = null;                                 // ResultVar.m_VarValue = PrefixStr + StrVars + PostfixStr
        public  string                      m_PrefixStr             = string.Empty ;
        public  orVar[]                     m_StrVars               = null;
        public  string                      m_PostfixStr            = string.Empty;
        public  bool                        m_IsCallVarEEX          = false;

		override protected void		_Awake		() 
		{
            if (m_ResultVar == null)
            {
                Debug.LogError("Error: orEEX_Var_Oper_String_Combine.m_ResultVar == null, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (m_StrVars != null)
            {
                for (int i = 0; i < m_StrVars.Length; i++)
                {
                    if (m_StrVars[i] == null)
                    {
                        Debug.LogError("Error: orEEX_Var_Oper_String_Combine.m_StrVars[" + i + "] == null, name: " + transform.parent.name + "/" + this.name);
                        return;
                    }
                }
            }
		}

		override public   void     Execute     ()
		{
            if (m_ResultVar == null)
            {
                return ;
            }
            // For example, prefix "HP:", vars holding "10", "/" and "20", and an empty postfix
            // give "HP:10/20". A null m_StrVars yields just the prefix plus the postfix.
            string   result = this.m_PrefixStr ;
            if (m_StrVars != null)
            {
                for (int i = 0; i < m_StrVars.Length; i++)
                {
                    if (m_StrVars[i] != null )
                        result += m_StrVars[i].m_VarValue ;
                }
            }
            result += m_PostfixStr ;
            // m_IsCallVarEEX chooses SetValueWithEEX over plain SetValue for storing the result.
            if (m_IsCallVarEEX)
            {
                m_ResultVar.SetValueWithEEX(result);
            }
            else
            { 
                m_ResultVar.SetValue(result);
            }
        }
    }
}
