/*
 * Applies one chosen operation (Play, Replay, Stop or Pause) to every listed standalone timer and
 * then to every listed timer group; None does nothing.
 */
using UnityEngine;

//事件定时操纵者
//使用时，m_Timer的EEX设定为空(注意各种default行为）
namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Timer Operator")]
	public class orEventExecuter_TimerOperator : orConditionEventExecuter
	{
		public enum Operation
		{
			None,
			Play,
			Replay,
			Stop,
			Pause
		}

		public orEventExecuter_TimerEvent[]        m_Timers;
		public orEventExecuter_TimerEventMgr[]     m_TimerMgrs;
		public Operation             m_Operation; //注意，如果m_Timer的play stop不想影响别的orEEX，则会用栈式调用

		/// <summary>
		/// Only logs the first null entry and stops checking; the entry stays in the array.
		/// </summary>
		protected override void _Awake()
		{
			for( int i = 0; i < m_Timers.Length; ++i )
			{
				if( m_Timers[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerOperator.m_Timers[" + i + "] == null, name:  " + name );
					return;
				}
			}
			for( int i = 0; i < m_TimerMgrs.Length; ++i )
			{
				if( m_TimerMgrs[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerOperator.m_TimerMgrs[" + i + "] == null, name:  " + name );
					return;
				}
			}

		}

		/// <summary>
		/// Play starts or resumes counting, Replay first rearms the full delay, Stop rearms and
		/// halts, and Pause halts but keeps the remaining time. For groups, each operation is
		/// applied to every item.
		/// </summary>
		public override void Execute()
		{
			for( int i = 0; i < m_Timers.Length; ++i )
			{
				switch( m_Operation )
				{
				case Operation.Play:
					m_Timers[i].Play();
					break;
				case Operation.Replay:
					m_Timers[i].RePlay();
					break;
				case Operation.Stop:
					m_Timers[i].Stop(); 
					break;
				case Operation.Pause:
					m_Timers[i].Pause();
					break;

				case Operation.None:
				default:
					break;
				}
			}

			for( int i = 0; i < m_TimerMgrs.Length; ++i )
			{
				switch( m_Operation )
				{
				case Operation.Play:
					m_TimerMgrs[i].PlayTimer();
					break;
				case Operation.Replay:
					m_TimerMgrs[i].RePlayTimer();
					break;
				case Operation.Stop:
					m_TimerMgrs[i].StopTimer(); 
					break;
				case Operation.Pause:
					m_TimerMgrs[i].PauseTimer();
					break;

				case Operation.None:
				default:
					break;
				}
			}
		}
	}
}
