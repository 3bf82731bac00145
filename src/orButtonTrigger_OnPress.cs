using UnityEngine;

namespace Origin
{
	public class orButtonTrigger_OnPress : orButtonTrigger
	{
		/// <summary>
		/// 绑定的变量
		/// </summary>
		public orVar m_PressTimeCountVar = null;
		
		/// <summary>
		/// 释放时执行
		/// </summary>
		public orConditionEventExecuter[] m_ReleasedEEX;
		
		/// <summary>
		/// 按下的时间计数器
		/// </summary>
		private float mPressTimeCount = 0;
		
		/// <summary>
		/// 是否按下
		/// </summary>
		private bool mIsPressed = false;
		
		/// <summary>
		/// 释放时的EEX执行列表
		/// </summary>
		private System.Collections.Generic.List<orConditionEventExecuter> mReleasedEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
		
		protected override void Awake ()
		{
			base.Awake();
			
			if(m_PressTimeCountVar == null)
			{
				Debug.LogError("Error: orButtonTrigger_OnPress.m_PressTimeCount == null , name: " + transform.parent.name + "/" + name);
			}
			
			if(!orEEXBase.Util_InitEEXs(m_ReleasedEEX, mReleasedEEXs))
			{
				Debug.LogError("Error: orButtonTrigger_OnPress.InitEEXs(....) failed  , name: " + transform.parent.name + "/" + name);
			}
		}
		
		protected virtual void OnPress(bool isPressed)
		{
			// Presses are ignored while inactive or disabled; the release of a press taken
			// before still ends it.
			if(!IsActive() && !mIsPressed)
			{
				return;
			}
			if(!mIsEnableTrigger && !mIsPressed)
			{
				return;
			}
			
			mIsPressed = isPressed;
			
			if(!mIsPressed)
			{
				// The counter is reset before the release actions run, so they read the press time
				// through m_PressTimeCountVar rather than this field.
				mPressTimeCount = 0;
				
				orEEXBase.Util_ExecuteEEX(mReleasedEEXs);
			}
		}
		
		protected virtual void Update()
		{
			if(mIsPressed)
			{
				mPressTimeCount += Time.deltaTime;
				// Pushes the running time each frame while held; at 60 fps about 0.0167 is added
				// per frame.
				m_PressTimeCountVar.SetValueWithEEX(mPressTimeCount);
			}
		}
	}
}
