/*
 * A delayed action that registers itself with orSimpleTimerMgr at awake. Execute or PlayTimer only
 * arms it by setting the start flag. RunTimerEEX, the manager's callback, then fires the
 * configured executers, variable writes and event delegates. After firing, the timer stops and its
 * countdown is reset to m_DelayTime; Loop mode re-arms it, while Once leaves it stopped until
 * executed again. Pause keeps the remaining countdown, whereas Stop and Reset restore the full
 * delay.
 */
using UnityEngine;

using System.Collections.Generic;
namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Simple Timer")]
	public class orEEX_SimpleTimer : orConditionEventExecuter 
	{
		public enum Mode
		{
			Once,
			Loop,
		};
		public Mode m_Mode;

		public float m_DelayTime; 
		[HideInInspector]
		public float m_DelayTimeCount; 

		public orConditionEventExecuter[] m_EEXs;
		List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();

		public orConditionEvent_Var[] m_SetTrueVars; 
		public orConditionEvent_Var[] m_SetFalseVars; 

		public List<EventDelegate> m_EventDelegates;

		bool mIsStart;

		protected override void _Awake()
		{
			if( orEEXBase.Util_InitEEXs( m_EEXs, mEEXs ) == false )
			{
				Debug.LogError( "Error: orEEX_SimpleTimer.Util_InitEEXs() failed, name:  " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			if( orEEXBase.Util_InitVars( m_SetTrueVars ) == false )
			{
				Debug.LogError( "Error: orEEX_SimpleTimer.Util_InitVars().SetTrue failed, name:  " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			if( orEEXBase.Util_InitVars( m_SetFalseVars ) == false )
			{
				Debug.LogError( "Error: orEEX_SimpleTimer.Util_InitVars().SetFalse failed, name:  " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}

			// A null delegate ends awake early, before the timer is registered with the manager.
			for( int i = 0; i < m_EventDelegates.Count; ++i )
			{
				if( m_EventDelegates[i] == null )
				{
					Debug.LogError( "Error: orEEX_SimpleTimer.m_EventDelegates["+i+"] == null, name:  " + gameObject.transform.parent.name+"/"+gameObject.name );
					return;
				}
			}

			m_DelayTimeCount = m_DelayTime;
			orSimpleTimerMgr.GetSingleton().AddTimer( this );
		}

		public void RunTimerEEX() //call by timer to Execute function
		{
			// Ignored while not armed, so a paused or stopped timer does not fire.
			if( mIsStart == false )
			{
				return;
			}

			orEEXBase.Util_ExecuteEEX( mEEXs );
			orEEXBase.Util_SetVars( m_SetTrueVars, true );
			orEEXBase.Util_SetVars( m_SetFalseVars, false );

			if( m_EventDelegates != null )
			{
				EventDelegate.Execute( m_EventDelegates );
			}

			// Ends the run and restores the full delay, and in Loop mode the next step arms the
			// timer again.
			ResetTimer();
			//restart timer
			if( m_Mode == Mode.Loop )
			{
				mIsStart = true;
			}
		}

		public bool IsTimerStart()
		{
			return mIsStart;
		}
		//timer ctrl
		public void StopTimer()
		{
			mIsStart = false;
			m_DelayTimeCount = m_DelayTime;
		}

		public void ResetTimer()
		{
			StopTimer();
		}

		public void PauseTimer()
		{
			mIsStart = false;
		}

		public void PlayTimer()
		{
			Execute();
		}

		public void RePlayTimer()
		{
			ResetTimer();
			PlayTimer();
		}

		public override void Execute()
		{
			mIsStart = true;
		}	
	}
}
