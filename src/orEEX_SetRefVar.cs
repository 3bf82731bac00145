/*
 * Writes a value into an orVar that is located at run time by object name.
 * m_Var_NameOfRefObj.m_VarValue holds the name, and Execute finds that GameObject and takes its
 * orVar. The value is m_Value as set, m_Transform's name copied into m_Value once in _Awake, or
 * m_OtherVar.m_VarValue copied into m_Value on each Execute. With m_IsCallVarEEX the string is
 * converted to the target's type for SetValueWithEEX; otherwise it goes unchanged to SetValue.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Set Ref Var")]
	public class orEEX_SetRefVar : orConditionEventExecuter
	{
		/// <summary>
		/// String作用：
		/// 直接使用m_Value
		/// 
		/// TransformName作用：
		/// 使用m_Transform的名字作为值
		/// 
		/// SetValueByOtherVar作用：
		/// 设置的值是m_OtherVar.m_VarValue
		/// 
		/// </summary>
		public enum ValueType
		{
			String,
			TransformName,
			SetValueByOtherVar,
		}

		public orVar m_Var_NameOfRefObj;

		public bool m_IsCallVarEEX;

		public ValueType m_ValueType;

		#region 3 types params
		public string m__________________ = "[String] params";
		public string m_Value;

		public string m___________________ = "[TransformName] params";
		public Transform m_Transform;

		public string m____________________ = "[SetValueByOtherVar] params";
		// 通过引用的一个orVar.m_value来确定修改
		public orVar m_OtherVar;
		#endregion
		
		protected override void _Awake ()
		{
			if (m_Var_NameOfRefObj == null) 
			{
				Debug.LogError("Error: orEEX_SetRefVar.m_Var == null, name: " + transform.parent.name + "/" + name);
			}
			if (m_ValueType == ValueType.TransformName) 
			{
				if (m_Transform != null) 
				{
					// Copied once, so renaming m_Transform later does not change the value
					// written.
					m_Value = m_Transform.name;
				} 
				else 
				{
					Debug.LogError("Error: orEEX_SetRefVar.m_Transform == null, name: " + transform.parent.name + "/" + name);
				}
			}
			if (m_ValueType == ValueType.SetValueByOtherVar)
			{
				if (m_OtherVar == null) {
					Debug.LogError("Error: orEEX_SetRefVar.m_OtherVar == null, name: " + transform.parent.name + "/" + name);					
				}
			}
			
		}
		
		public override void Execute ()
		{
			// The lookup repeats on every Execute, so changing the name var retargets the write.
			// GameObject.Find sees only active objects and returns the first one with that name.
			GameObject goFinded = GameObject.Find(m_Var_NameOfRefObj.m_VarValue);
			if (goFinded == null) 
			{
				Debug.LogError("Error: orEEX_SetRefVar.Execute().can't found obj by name: " + m_Var_NameOfRefObj.m_VarValue + 
				               ",  name: " + transform.parent.name + "/" + name);
				return;
			}
			orVar refVar = goFinded.GetComponent<orVar>();
			if (refVar == null) {
				Debug.LogError("Error: orEEX_SetRefVar.Execute().can't found orVar Component in obj: " + 
				               m_Var_NameOfRefObj.m_VarValue + 
				               ",  name: " + transform.parent.name + "/" + name);
				return;			
			}

			if (m_ValueType == ValueType.SetValueByOtherVar)
			{
				if (m_OtherVar != null)
				{
					// This overwrites m_Value itself; if m_OtherVar is null, the value stored from
					// the last copy or the inspector is written instead.
					m_Value = m_OtherVar.m_VarValue;
				}
			}
			
			if (m_IsCallVarEEX)
			{
				// With follow-up actions, only String, Int and Float targets are written; any other
				// type is silently skipped.
				if (refVar.m_VarType == orVar.Type.String)
				{
					refVar.SetValueWithEEX(m_Value);			
				}
				else if (refVar.m_VarType == orVar.Type.Int)
				{
					try 
					{
						// int.Parse throws on text like "1.5" or on values outside the int range,
						// and the catch turns that into a log with no write; "12" becomes 12.
						int iValue = int.Parse(m_Value);
						refVar.SetValueWithEEX(iValue);				
					} 
					catch 
					{
						Debug.LogError("Error: orEEX_SetVar.Execute(). can't  parse:" + m_Value + " to int , name: " + transform.parent.name + "/" + name);
					}				
				}				
				else if (refVar.m_VarType == orVar.Type.Float)
				{
					float fValue;
					if (float.TryParse(m_Value, out fValue))
						refVar.SetValueWithEEX(fValue);
					else
						Debug.LogError("Error: orEEX_SetRefVar.Execute(). can't  parse:" + m_Value + " to float , name: " + transform.parent.name + "/" + name);
				}
			}
			else
			{
				// The string goes to SetValue with no type check or parsing.
				refVar.SetValue(m_Value);
			}	
		}
	}
}
