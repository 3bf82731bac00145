/*
 * Drives a group of timer items from one Update. Items are sorted by delay in _Awake and then
 * ticked in that order each frame. Once every item reports finished, the group is stopped in
 * Once_ResetAtFinished mode or restarted in Loop mode; in Once mode the items stay finished. Play,
 * Stop, Pause and Replay are passed on to every item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Time Event Mgr")]
	public class orEventExecuter_TimerEventMgr : orConditionEventExecuter
	{
		public enum Mode
		{
			Once,
			Once_ResetAtFinished,
			Loop,
		}
		public Mode                      m_Mode;

		//不能为空
		public orEventExecuter_TimerEventItem[] m_Items; 
		public bool m_IsOneItemOneFrame = true; // true Item的EEX每帧只执行1次; 否则 每帧都执行item里的EEX

		protected override void _Awake()
		{
			for( int i = 0; i < m_Items.Length; ++i )
			{
				if( m_Items[i] == null )
				{
					Debug.LogError( "Error: orEventExecuter_TimerEventMgr.m_Items[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
					return;
				}
			}

			//
			// 按Item的m_DelayTime大小排序m_Items
			//
			if( m_Items.Length >= 2 )
			{
				// Example of the sort: items with delays 3, 1, 1 become 1, 1, 3. Nulling each
				// copied slot lets two equal delays pick different items.
				orEventExecuter_TimerEventItem[] notOrderArr = new orEventExecuter_TimerEventItem[m_Items.Length];
				m_Items.CopyTo( notOrderArr, 0 );

				List<float> delayTimes = new List<float>();
				for( int i = 0; i < m_Items.Length; ++i )
				{
					delayTimes.Add( m_Items[i].m_DelayTime );
				}
				delayTimes.Sort();
				
				int orderIndex = 0;
				for( int i = 0; i < delayTimes.Count; ++i )
				{
					for( int j = 0; j < notOrderArr.Length; ++j )
					{
						if( notOrderArr[j] != null && delayTimes[i] == notOrderArr[j].m_DelayTime )
						{
							m_Items[orderIndex] = notOrderArr[j];
							notOrderArr[j] = null;
							orderIndex++;
							break;
						}
					}
				}
			}
		}

		void Update()
		{
			int finishedItemNum = 0;

			for( int i = 0; i < m_Items.Length; ++i )
			{
				bool isEEXExcuted = m_Items[i].EEX_Update();
				
				if( m_Items[i].IsFinished() )
					++finishedItemNum;

				// When set, ticking stops for this frame right after the first item that fires, so
				// later items wait a frame and at most one item fires per frame. The finished
				// check below is also skipped that frame.
				if( m_IsOneItemOneFrame && isEEXExcuted == true )
					return;
			}

			if( finishedItemNum == m_Items.Length )
			{
				if( m_Mode == Mode.Once_ResetAtFinished )
				{
					ResetTimer();
				}
				else if( m_Mode == Mode.Loop )
				{
					RePlayTimer();
				}
			}
		}

		public void StopTimer()
		{
			for( int i = 0; i < m_Items.Length; ++i )
			{
				m_Items[i].Stop();
			}
		}

		public void ResetTimer()
		{
			StopTimer();
		}

		public void PauseTimer()
		{
			for( int i = 0; i < m_Items.Length; ++i )
			{
				m_Items[i].Pause();
			}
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
			for( int i = 0; i < m_Items.Length; ++i )
			{
				m_Items[i].Execute();
			}
		}
	}
}
