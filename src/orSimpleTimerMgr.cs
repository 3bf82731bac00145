/*
 * A process-wide registry of orEEX_SimpleTimer components, created lazily on the first
 * GetSingleton call and ticked by whoever calls its Update. Each Update subtracts frame time from
 * every enabled, started timer and gathers those at or below zero. It then runs them from the most
 * overdue to the least.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origin
{
	public class orSimpleTimerMgr
	{
		static orSimpleTimerMgr mInst;
		public static orSimpleTimerMgr GetSingleton()
		{
			if( mInst == null )
			{
				mInst = new orSimpleTimerMgr();
			}
			return mInst;
		}

		List<orEEX_SimpleTimer> mTimerList = new List<orEEX_SimpleTimer>();

		List<orEEX_SimpleTimer> mTimesupList_Sort = new List<orEEX_SimpleTimer>();
		public void AddTimer( orEEX_SimpleTimer timer )
		{
			// Null and duplicate timers are ignored, so registering a timer twice keeps one entry.
			if( timer == null ||
				mTimerList.Contains( timer ) )
				return;

			mTimerList.Add( timer );
		}

		public void ResetAllTimers()
		{
			for( int i = 0; i < mTimerList.Count; ++i )
			{
				// Destroyed timers compare equal to null in Unity, so they are pruned here; the
				// index steps back to revisit the shifted slot.
				if( mTimerList[i] == null )
				{
					mTimerList.RemoveAt(i);
					--i;
					continue;
				}

				mTimerList[i].ResetTimer();
			}
		}

		public void StopAllTimers()
		{
			for( int i = 0; i < mTimerList.Count; ++i )
			{
				if( mTimerList[i] == null )
				{
					mTimerList.RemoveAt(i);
					--i;
					continue;
				}

				mTimerList[i].StopTimer();
			}
		}

		public void RemoveAllTimers()
		{
			mTimerList.Clear();
		}	

		//可能导致current scene的orSimpleTimerMgr里一堆null
		public void Update()
		{
			if( mTimesupList_Sort.Count > 0 )
				mTimesupList_Sort.Clear();

			for( int i = 0; i < mTimerList.Count; ++i )
			{
				if( mTimerList[i] != null && mTimerList[i].enabled )
				if( mTimerList[i].IsTimerStart() )
				{
					mTimerList[i].m_DelayTimeCount -= Time.deltaTime;
					if( mTimerList[i].m_DelayTimeCount <= 0.0f )
					{
						mTimesupList_Sort.Add( mTimerList[i] );
					}
				}
			}

			// Sorts ascending by counter: for example, with counters -0.3 and -0.1, the -0.3 timer
			// runs first.
			mTimesupList_Sort.Sort( (left,right)=>
				{
					if( left.m_DelayTimeCount > right.m_DelayTimeCount )
						return 1;
					else if( left.m_DelayTimeCount == right.m_DelayTimeCount )
						return 0;
					else return -1;
				} );

			for( int i = 0; i < mTimesupList_Sort.Count; ++i )
			{
				// State is checked again just before running, so a timer disabled or stopped after
				// being gathered is skipped.
				if( mTimesupList_Sort[i] != null && mTimesupList_Sort[i].enabled )
				if( mTimesupList_Sort[i].IsTimerStart() )
				{
					mTimesupList_Sort[i].RunTimerEEX();
				}
			}
		}
	}
}
