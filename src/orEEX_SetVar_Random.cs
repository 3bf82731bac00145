/*
 * Sets an orVar to a pseudo-random whole number from 0 to m_Range - 1 on each Execute. _Awake sets
 * mIsInited only when m_Var exists and m_Range is positive, and Execute does nothing until then.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Set Var Random")]
	public class orEEX_SetVar_Random : orConditionEventExecuter
	{
		public string m____Remark____ = "range must be int";

		public orVar m_Var;

		public int m_Range = 10;
		
		public bool m_IsCallEEX;
		
		protected override void _Awake ()
		{
			if (m_Var == null) 
			{
				Debug.LogError("Error: orEEX_SetVar_Random.m_Var == null, name: " + transform.parent.name + "/" + name);
				return;
			}
			if (m_Range <= 0)
			{
				Debug.LogError("Error: orEEX_SetVar_Random.m_Range <= 0, name: " + transform.parent.name + "/" + name);
				return;				
			}

			mIsInited = true;
		}
		
		public override void Execute ()
		{
			if (!mIsInited) 
			{
				return;
			}

			// Random.value lies in [0, 1], so the product truncates to 0..10000 before the modulo;
			// 0.12345 gives 1234, and with m_Range 10 that gives 4. Results never exceed 10000
			// whatever m_Range is.
			int iValue = ((int)(Random.value * 10000)) % m_Range;
			if (m_IsCallEEX) 
			{
				if (m_Var.m_VarType == orVar.Type.String) 
				{
					m_Var.SetValueWithEEX(iValue.ToString());
				}
				else if (m_Var.m_VarType == orVar.Type.Int)
				{
					m_Var.SetValueWithEEX(iValue);
				}
				else if (m_Var.m_VarType == orVar.Type.Float)  
				{
					m_Var.SetValueWithEEX((float)iValue);
				}
			}
			else
			{
				// Without follow-up actions the number is written as its decimal string.
				m_Var.SetValue(iValue.ToString());
			}
		}

		private bool mIsInited;
	}
}
