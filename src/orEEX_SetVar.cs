/*
 * Writes a value into a directly assigned orVar. m_Type picks the source: m_Value as set,
 * m_Transform's name copied into m_Value once in _Awake, or m_OtherVar.m_VarValue copied into
 * m_Value on each Execute. With m_IsCallVarEEX set, the string is parsed to the target's String,
 * Int or Float type for SetValueWithEEX, and parse failures and other types are logged instead of
 * written. Otherwise the string goes straight to SetValue.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Set Var")]
	public class orEEX_SetVar : orConditionEventExecuter
	{
		public enum RightOperValueType
		{
			String,
			TransformName,
			SetValueByOtherVar,			
		}

		public string m__________________ = "[String] params";
		// m_Type == RightOperValueType.TransformName
		public string m___________________ = "[TransformName] params";
		// m_Type == RightOperValueType.SetValueByOtherVar
		public string m____________________ = "[SetValueByOtherVar] params";

		public RightOperValueType m_Type;
		public orVar m_Var;
		
		public bool m_IsCallVarEEX;
		public string m_Value;		
		public Transform m_Transform;
		public orVar m_OtherVar;

		
		protected override void _Awake ()
		{
			if (m_Var == null) 
			{
				Debug.LogError("Error: orEEX_SetVar.m_Var == null, name: " + transform.parent.name + "/" + name);
			}
			if (m_Type == RightOperValueType.TransformName) 
			{
				if (m_Transform != null) 
				{
					m_Value = m_Transform.name;
				} 
				else 
				{
					Debug.LogError("Error: orEEX_SetVar.m_Transform == null, name: " + transform.parent.name + "/" + name);
				}
			}
			if (m_Type == RightOperValueType.SetValueByOtherVar)
			{
				if (m_OtherVar == null) {
					Debug.LogError("Error: orEEX_SetVar.m_OtherVar == null, name: " + transform.parent.name + "/" + name);					
				}
			}
		}

		public override void Execute ()
		{
			if (m_Type == RightOperValueType.SetValueByOtherVar)
			{
				if (m_OtherVar != null)
				{
					// The copy replaces m_Value itself; if m_OtherVar is null the last stored
					// value is written.
					m_Value = m_OtherVar.m_VarValue;
				}
			}
			
			if (m_IsCallVarEEX)
			{
				if (m_Var.m_VarType == orVar.Type.String)
				{
					m_Var.SetValueWithEEX(m_Value);			
				}
				else if (m_Var.m_VarType == orVar.Type.Int)
				{
					int iOut;
					// "42" becomes 42, while "4.2" or a number beyond the int range fails and is
					// only logged, so nothing is written.
					if (int.TryParse(m_Value, out iOut)) 
					{
						m_Var.SetValueWithEEX(iOut);				
					} 
					else 
					{
						Debug.LogError("Error: orEEX_SetVar.Execute(). can't  parse:" + m_Value + " to int , name: " + transform.parent.name + "/" + name);
					}				
				}				
				else if (m_Var.m_VarType == orVar.Type.Float)
				{
					float fOut;
					if (float.TryParse(m_Value, out fOut)) 
					{
						m_Var.SetValueWithEEX(fOut);				
					} 
					else 
					{
						Debug.LogError("Error: orEEX_SetVar.Execute(). can't  parse:" + m_Value + " to float , name: " + transform.parent.name + "/" + name);
					}					
				}
				else
				{
					Debug.LogError("Error: orEEX_SetVar.Execute(). m_Var invalid type:" + m_Var.m_VarType + " , name: " + transform.parent.name + "/" + name);				
				}
			}
			else
			{
				m_Var.SetValue(m_Value);
			}	
		}
	}
}
