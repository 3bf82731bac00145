/*
 * Sets an orVar to a random float between m_MinValue and m_MaxValue on each Execute, but only
 * after _Awake has confirmed that m_Var exists and the maximum is strictly above the minimum.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Set Var Random In Range")]
	public class orEEX_SetVar_Random_Range : orConditionEventExecuter
	{
		public orVar m_Var;

		public float m_MinValue = -1;
		public float m_MaxValue = 1f;

		public bool m_IsCallEEX;

		protected override void _Awake ()
		{
			if (m_Var == null) 
			{
				Debug.LogError("Error: orEEX_SetVar_Random.m_Var == null, name: " + transform.parent.name + "/" + name);
				return;
			}
			if (m_MaxValue <= m_MinValue)
			{
				Debug.LogError("Error: orEEX_SetVar_Random_Range.m_MaxValue < m_MinValue, name: " + transform.parent.name + "/" + name);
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

			// This is the float overload of Random.Range, so either bound itself can be returned.
			float fRand = Random.Range(m_MinValue, m_MaxValue);
			if (m_IsCallEEX) 
			{
				if (m_Var.m_VarType == orVar.Type.String) 
				{
					m_Var.SetValueWithEEX(fRand.ToString());
				}
				else if (m_Var.m_VarType == orVar.Type.Int)
				{
					// The cast truncates toward zero. With the default range -1 to 1, any draw
					// strictly between the bounds becomes 0, so an Int target gets -1 or 1 only at
					// the exact bounds.
					m_Var.SetValueWithEEX((int)fRand);
				}
				else if (m_Var.m_VarType == orVar.Type.Float)  
				{
					m_Var.SetValueWithEEX(fRand);
				}
			}
			else
			{
				m_Var.SetValue(fRand.ToString());
			}
		}
		
		private bool mIsInited;
	}
}
