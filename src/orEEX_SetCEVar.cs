/*
 * Sets every orConditionEvent_Var in m_Vars_SetTrue to true and then every one in m_Vars_SetFalse
 * to false through orEEXBase.Util_SetVars each time it is executed.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Set CEVar")]
	public class orEEX_SetCEVar : orConditionEventExecuter
	{
		public orConditionEvent_Var[] m_Vars_SetTrue;   // 全部设置true
		public orConditionEvent_Var[] m_Vars_SetFalse;  // 全部设置false
		
		/// <summary>
		/// Null entries are only logged; Execute skips them.
		/// </summary>
		protected override void _Awake ()
		{
			for (int i = 0; i < this.m_Vars_SetTrue.Length; i++) 
			{
				if (m_Vars_SetTrue[i] == null) {
					Debug.LogError("Error: orEEX_SetCEVar.m_Vars_SetTrue[" + i + " == null, name: " + transform.parent.name + "/" + name);
				}
			}
			for (int i = 0; i < this.m_Vars_SetFalse.Length; i++) 
			{
				if (m_Vars_SetFalse[i] == null) {
					Debug.LogError("Error: orEEX_SetCEVar.m_Vars_SetFalse[" + i + " == null, name: " + transform.parent.name + "/" + name);
				}
			}
		}
		
		public override void Execute ()
		{
			orEEXBase.Util_SetVars(this.m_Vars_SetTrue, true);
			// Runs after the true pass, so a var listed in both arrays ends with the value this
			// second call gives it.
			orEEXBase.Util_SetVars(this.m_Vars_SetFalse, false);
		}
	}
}
