/*
 * One timed step with no Update of its own: a manager must call EEX_Update each frame. While
 * counting down, the item subtracts frame delta time. When the counter reaches zero it runs its
 * executers, sets its true and false flags, writes m_SetVarsValue into each m_SetVars variable,
 * then moves to Finished and reports true. _Awake expands each referenced object into all
 * components of the needed type and arms the counter. Execute starts counting, and Stop rearms the
 * full delay.
 */
using System.Collections.Generic;
using UnityEngine;

//事件定时执行
namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Timer Event Item")]
	public class orEventExecuter_TimerEventItem : orConditionEventExecuter
	{
		public float m_DelayTime;

		public orConditionEventExecuter[] m_EventExecuters;

		public orConditionEvent_Var[] m_SetTrueVars;
		public orConditionEvent_Var[] m_SetFalseVars;

		public string m_____________ = "-----------orVar--------------";
		public orVar.Type m_SetVarType = orVar.Type.String;
		public orVar[]    m_SetVars;
		public string   m_SetVarsValue;
		public bool m_SetVarValueWithEEX = true;

		// 	   Nostart--> m_EventExecuter.exec --> 
		// ---Play()--><-StopEEX(reset value)<--
		public enum State
		{
			Nostart,
			Countdown,
			Paused,
			Finished,
		}

		State mState = State.Nostart;
		float mDelayTimeCount;
		
		List<orConditionEventExecuter> mEventExecuters = new List<orConditionEventExecuter>();
		List<orConditionEvent_Var> mSetTrueVars = new List<orConditionEvent_Var>();
		List<orConditionEvent_Var> mSetFalseVars = new List<orConditionEvent_Var>();
		
		protected override void _Awake()
		{
			// Only logs: the type is still used unchanged when the variables are set.
			if( m_SetVarType <= orVar.Type.Invalid || m_SetVarType >= orVar.Type.Num )
				Debug.LogError( "Error: orEventExecuter_TimerEvent.SetValueWithEEX(), var invalid Type: " + m_SetVarType + " , name:  " + transform.parent.name + "/" + name );

			for( int i = 0; i < m_EventExecuters.Length; ++i )
			{
				if( m_EventExecuters[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_EventExecuters[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
					continue;
				}

				orConditionEventExecuter[] comps = m_EventExecuters[i].GetComponents<orConditionEventExecuter>();
				
				foreach( orConditionEventExecuter com in comps )
					mEventExecuters.Add( com );
			}
			
			//禁止： 此Timerop调Time(flag1), 再调Time(flag2)，这样Time(flag2)的flag会将Time(flag1)的flag覆盖掉。
			for( int i = 0; i < m_SetTrueVars.Length; ++i )
			{
				if( m_SetTrueVars[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_SetTrueVars[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
					continue;
				}
				
				orConditionEvent_Var[] acomps = m_SetTrueVars[i].GetComponents<orConditionEvent_Var>();
				
				foreach( orConditionEvent_Var acom in acomps )
					mSetTrueVars.Add( acom );
			}
			
			for( int i = 0; i < m_SetFalseVars.Length; ++i )
			{
				if( m_SetFalseVars[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_SetFalseVars[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
					continue;
				}
				
				orConditionEvent_Var[] acomps = m_SetFalseVars[i].GetComponents<orConditionEvent_Var>();
				
				foreach( orConditionEvent_Var acom in acomps )
					mSetFalseVars.Add( acom );
			}

			// Null entries here are logged in Awake and skipped when firing.
			for( int i = 0; i < m_SetVars.Length; ++i )
			{
				if( m_SetVars[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_SetVars[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
					continue;
				}
			}

			mDelayTimeCount = m_DelayTime;
		}

		/// <summary>
		/// Returns true only on the call that fires, which lets a manager tell whether this item's
		/// executers ran this frame. In every other state it returns false without touching the
		/// counter.
		/// </summary>
		public bool EEX_Update()
		{
			if( mState != State.Countdown )
				return false;

			mDelayTimeCount -= Time.deltaTime;

			// Example: m_DelayTime 0.5 with 0.2-second frames fires on the third call, as the
			// counter goes 0.3, 0.1, then -0.1.
			if( mDelayTimeCount <= 0.0f )
			{
				mState = State.Finished;
				mDelayTimeCount = m_DelayTime; //预留给循环属性

				for( int i = 0; i < mEventExecuters.Count; ++i )
				{
					if( mEventExecuters[i] != null )
						mEventExecuters[i].Execute();
				}

				for( int j = 0; j < mSetTrueVars.Count; ++j )
				{
					if( mSetTrueVars[j] != null )
						mSetTrueVars[j].SetBool( true );
				}

				for( int j = 0; j < mSetFalseVars.Count; ++j )
				{
					if( mSetFalseVars[j] != null )
						mSetFalseVars[j].SetBool( false );
				}

				foreach( orVar var in m_SetVars )
				{
					if( var == null )
						continue;
					// When set, the variable's SetValueWithEEX is called with m_SetVarType;
					// otherwise the raw text is stored directly in m_VarValue, bypassing that
					// call.
					if( m_SetVarValueWithEEX )
					{
						var.SetValueWithEEX( m_SetVarsValue, m_SetVarType );							
					}
					else
					{
						var.m_VarValue = m_SetVarsValue;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Finished persists until Stop, Reset or Execute changes it, so a manager can count
		/// finished items across frames.
		/// </summary>
		public bool IsFinished()
		{
			return mState == State.Finished ? true : false;
		}

		public void Stop()
		{
			mState          = State.Nostart;
			mDelayTimeCount = m_DelayTime;
		}
		
		public void Reset() 
		{
			Stop();
		}

		/// <summary>
		/// Keeps the remaining count, so Execute resumes from it rather than from m_DelayTime.
		/// </summary>
		public void Pause()
		{
			mState = State.Paused;
		}
		
		public void Play()
		{
			Execute();
		}
		
		public void RePlay()
		{
			Reset();
			Play();
		}

		public override void Execute()
		{
			mState = State.Countdown;
		}
	}
}
