/*
 * A single countdown timer that, once started, subtracts frame delta time and, on reaching zero,
 * runs its executers and sets its true and false flags. _Awake expands each referenced object into
 * all executer or flag components on it and arms the counter. Execute or Play starts the
 * countdown; Pause and Stop halt it, and Stop also rearms the delay so the next Play counts the
 * full time.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Origin
{
	public class orEventExecuter_TimerEvent : orConditionEventExecuter
	{
		public float m_DelayTime;

		public orConditionEventExecuter[] m_EventExecuters;

		public orConditionEvent_Var[] m_SetTrueVars;
		public orConditionEvent_Var[] m_SetFalseVars;
		
		// 	   Nostart--> m_EventExecuter.exec --> 
		// ---Play()--><-StopEEX(reset value)<--
		protected enum State
		{
			Nostart,
			Countdown,
			Paused,
			Finished,
		}
		/// <summary>
		/// Starts as Nostart, so Update does nothing until Execute is called.
		/// </summary>
		State mState = State.Nostart;
		float mDelayTimeCount;
		float mPrevTime = 0.0f;

		List<orConditionEventExecuter> mEventExecuters = new List<orConditionEventExecuter>();

		List<orConditionEvent_Var> mSetTrueVars = new List<orConditionEvent_Var>();
		List<orConditionEvent_Var> mSetFalseVars = new List<orConditionEvent_Var>();

		protected override void _Awake()
		{
			Debug.Log( "Use 'orEEX_SimpleTimer' to replace 'orEventExecuter_TimerEvent' name: " + transform.parent.name + "/" + name );

			//禁止 --此Time掉了此EEX，此EEX就不执行-->  Time调EEX（此EEX没有调，于是mState = State.Nostart）
			for( int i = 0; i < m_EventExecuters.Length; ++i )
			{
				if( m_EventExecuters[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_EventExecuters[" + i + "] == null, name:  " + name );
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
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_SetTrueVars[" + i + "] == null, name:  " + name );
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
					Debug.LogError( "Error: orEventExecuter_TimerEvent.m_SetFalseVars[" + i + "] == null, name:  " + name );
					continue;
				}

				orConditionEvent_Var[] acomps = m_SetFalseVars[i].GetComponents<orConditionEvent_Var>();
				
				foreach( orConditionEvent_Var acom in acomps )
					mSetFalseVars.Add( acom );
			}

			mDelayTimeCount = m_DelayTime;
		}

		void Update()
		{
			if( mState != State.Countdown )
				return;
			if( mPrevTime != Time.time ) //新的一帧
			{
				mPrevTime = Time.time;
				mIsExecuted = false;
			}

			// Example: with m_DelayTime 1.0 at 60 fps, about 60 updates of roughly 0.0167 bring
			// the counter to zero or below.
			mDelayTimeCount -= Time.deltaTime;

			if( mDelayTimeCount <= 0.0f && !mIsExecuted )
			{
				mState = State.Finished;
				// Finished halts further countdown, and the counter is rearmed so a later Play
				// runs the full delay again.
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
			}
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
		/// Keeps the remaining count, so a later Play resumes from where it paused instead of from
		/// m_DelayTime.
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

		/// <summary>
		/// Only switches state, so calling it mid-countdown does not restart the delay; RePlay
		/// stops first so the full delay applies.
		/// </summary>
		public override void Execute()
		{
			mState = State.Countdown;
		}
		static bool mIsExecuted = false;
	}
}
