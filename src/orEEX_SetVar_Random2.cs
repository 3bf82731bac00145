/*
 * Sets an orVar to m_BaseValue plus a random fraction of m_ScaleValue on each Execute, but only
 * after _Awake has confirmed that m_Var exists and m_ScaleValue is positive.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// [_baseValue + random(0, 1f) * _scaleValue], random(0, 1f) is [0, 1f]
	/// </summary>
	[AddComponentMenu("O/EEX/Default/Set Var Random 2")]
	public class orEEX_SetVar_Random2 : orConditionEventExecuter
	{
		public string m____Remark____ = "result = m_BaseValue + random * mScaleValue ";

		public orVar m_Var;

		public float m_BaseValue;
		public float m_ScaleValue = 1f;

		public bool m_IsCallEEX;

		protected override void _Awake ()
		{
			if (m_Var == null) 
			{
				Debug.LogError("Error: orEEX_SetVar_Random.m_Var == null, name: " + transform.parent.name + "/" + name);
				return;
			}
			if (m_ScaleValue <= 0f)
			{
				Debug.LogError("Error: orEEX_SetVar_Random_Float.m_ScaleValue <= 0, name: " + transform.parent.name + "/" + name);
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

		    // The result lies in [m_BaseValue, m_BaseValue + m_ScaleValue]. For example, base 5,
		    // scale 2 and Random.value 0.25 give 5.5.
		    float fValue = m_BaseValue +  (Random.value * 1f) * m_ScaleValue; 
			if (m_IsCallEEX) 
			{
				if (m_Var.m_VarType == orVar.Type.String) 
				{
					m_Var.SetValueWithEEX(fValue.ToString());
				}
				else if (m_Var.m_VarType == orVar.Type.Int)
				{
					// The cast truncates toward zero, so 5.5 becomes 5 and -2.7 becomes -2.
					m_Var.SetValueWithEEX((int)fValue);
				}
				else if (m_Var.m_VarType == orVar.Type.Float)  
				{
					m_Var.SetValueWithEEX(fValue);
				}
			}
			else
			{
				// Without follow-up actions the float is written as its string form.
				m_Var.SetValue(fValue.ToString());
			}
		}
		
		private bool mIsInited;
	}
}
