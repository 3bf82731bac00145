/*
 * Writes the fixed string m_Value into an orSerializeVar on Execute, through SetValueWithEEX when
 * m_IsCallEEX is set and through SetValue otherwise, without parsing; a missing m_Var is logged in
 * _Awake and again, with no write, on each Execute.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// SetVar(orSerializeVar)
	/// </summary>
	public class orEEX_SetSerializeVar : orConditionEventExecuter
	{
		public orSerializeVar m_Var;
		
		public string m_Value;
		public bool m_IsCallEEX;
		
		protected override void _Awake ()
		{
			if (m_Var == null)
			{
				Debug.LogError("Error: orEEX_SetSerializeVar._Start().m_Var == null, name: " + transform.parent.name + "/" + name);
			}
		}
		
		public override void Execute ()
		{
			if (m_Var == null)
			{
				Debug.LogError("Error: orEEX_SetSerializeVar.Execute().m_Var == null, name: " + transform.parent.name + "/" + name);
				return;
			}		
			if (m_IsCallEEX)
			{
				m_Var.SetValueWithEEX(m_Value);			
			}
			else
			{
				m_Var.SetValue(m_Value);			
			}				
		}
	}
}
