/*
 * Runs one executer list when the pointer moves onto the button and another when it moves off;
 * Awake builds each list from its inspector array.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// 通过鼠标的经过而触发
	/// </summary>
	[AddComponentMenu("O/UI/Button Trigger OnHover")]
	public class orButtonTrigger_OnHover : orButtonTrigger 
	{
		/// <summary>
		/// 当鼠标落进来时,执行
		/// </summary>
		public orConditionEventExecuter[] m_EEXs_OnHover;

		/// <summary>
		/// 当鼠标移出去时,执行
		/// </summary>
		public orConditionEventExecuter[] m_EEXs_OffHover;

		/// <summary>
		/// Working lists filled by Util_InitEEXs in Awake and passed to Util_ExecuteEEX when the
		/// hover state changes.
		/// </summary>
		private System.Collections.Generic.List<orConditionEventExecuter> mEEXs_OnHover = new System.Collections.Generic.List<orConditionEventExecuter>();
		private System.Collections.Generic.List<orConditionEventExecuter> mEEXs_OffHover = new System.Collections.Generic.List<orConditionEventExecuter>();

		protected override void Awake()
		{
			base.Awake();
			
			if(!orEEXBase.Util_InitEEXs(m_EEXs_OnHover, mEEXs_OnHover))
			{
				Debug.LogError("Error: orButtonTrigger_OnHover.Util_InitEEXs(m_EEXs_OnHover) failed , name: " + transform.parent.name + "/" + name);
			}
			if(!orEEXBase.Util_InitEEXs(m_EEXs_OffHover, mEEXs_OffHover))
			{
				Debug.LogError("Error: orButtonTrigger_OnHover.Util_InitEEXs(m_EEXs_OffHover) failed , name: " + transform.parent.name + "/" + name);
			}
		}

		private void OnHover(bool isSelected)
		{
			if(!this.enabled)
			{
				return;
			}
			if(!IsActive())
			{
				return;
			}
			if(!mIsEnableTrigger)
			{
				return;
			}
			
			// OnHover(true) runs the on-hover list and OnHover(false) runs the off-hover list.
			// Both are skipped when any of the three gates above fails, so an exit is not acted on
			// if the button was deactivated while hovered.
			if(isSelected)
			{
				orEEXBase.Util_ExecuteEEX(mEEXs_OnHover);
			}
			else
			{
				orEEXBase.Util_ExecuteEEX(mEEXs_OffHover);
			}
		}
	}
}
