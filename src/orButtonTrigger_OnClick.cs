/*
 * Runs a list of condition event executers when the button is clicked; Awake builds the working
 * list from the inspector array through orEEXBase.Util_InitEEXs.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// 通过鼠标的点击而触发
	/// </summary>
	[AddComponentMenu("O/UI/Button Trigger OnClick")]
	public class orButtonTrigger_OnClick : orButtonTrigger 
	{
		/// <summary>
		/// 动作执行序列
		/// </summary>
		public orConditionEventExecuter[] m_EEXs;
		
		/// <summary>
		/// 动作执行器
		/// </summary>
		private System.Collections.Generic.List<orConditionEventExecuter> mEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
		
		protected override void Awake()
		{
			base.Awake();
			if(!orEEXBase.Util_InitEEXs(m_EEXs, mEEXs))
			{
				Debug.LogError("Error: orButtonTrigger_OnClick.Util_InitEEXs(m_ClickEEXs) failed , name: " + transform.parent.name + "/" + name);
			}
		}
		
		/// <summary>
		///  OnClick()方法的执行者是:UIButtonMessage 组件.
		/// </summary>
		void OnClick()
		{
			// A click does nothing unless the component is enabled, the trigger is active and
			// triggering is enabled.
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
			
			orEEXBase.Util_ExecuteEEX(mEEXs);
		}
	}
}
