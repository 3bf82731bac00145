/*
 * Applies one timer operation either to all timers through orSimpleTimerMgr or to a custom list.
 * At awake, the game object of each listed timer is searched, so every orEEX_SimpleTimer on that
 * object is collected. Execute then runs the operation on each collected timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Simple Timer Oper ")]
	public class orEEX_SimpleTimer_Oper : orConditionEventExecuter 
	{
		public enum Oper
		{
			Destroy,

			Reset,
			Replay,
			Stop,
		};
		public Oper m_Oper = Oper.Reset;

		public enum OperItemType
		{
			All,
			Custom,
		};
		public string m_____________ = "Destroy only use for OperItemType=All";
		public OperItemType m_OperItemType = OperItemType.Custom;

		public orEEX_SimpleTimer[] m_CustomItems = null;
		List<orEEX_SimpleTimer> mCustomItems = new List<orEEX_SimpleTimer>();

		protected override void _Awake()
		{
			// A null entry stops collection at that point, and the timers gathered before it are
			// kept.
			if( m_OperItemType == OperItemType.Custom && m_CustomItems.Length > 0 )
			{
				foreach( orEEX_SimpleTimer timer in m_CustomItems )
				{
					if( timer == null )
					{
						Debug.LogError( "Error: orEEX_SimpleTimer_Oper.m_CustomItems[x] == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
						return;
					}

					orEEX_SimpleTimer [] timersOnObj = timer.GetComponents<orEEX_SimpleTimer>();
					foreach( orEEX_SimpleTimer t in timersOnObj )
					{
						mCustomItems.Add( t );
					}
				}
			}
		}

		public override void Execute()
		{
			// The All branch handles Reset, Stop and Destroy. Replay falls to the default case and
			// does nothing here.
			if( m_OperItemType == OperItemType.All )
			{
				switch( m_Oper ) 
				{
					case Oper.Reset:
					{
						orSimpleTimerMgr.GetSingleton().ResetAllTimers();
						break;
					}
					case Oper.Stop:
					{
						orSimpleTimerMgr.GetSingleton().StopAllTimers();
						break;
					}
					case Oper.Destroy:
					{
						orSimpleTimerMgr.GetSingleton().RemoveAllTimers();
						break;
					}
					default:
					{
						break;
					}
				}
			}
			else
			{
				foreach( orEEX_SimpleTimer timer in mCustomItems )
				{
					// The custom branch handles Reset, Stop and Replay. Destroy falls to the
					// default case here.
					switch( m_Oper ) 
					{
					case Oper.Reset:
					{
						timer.ResetTimer();
						break;
					}
					case Oper.Stop:
					{
						timer.StopTimer();
						break;
					}
					case Oper.Replay:
					{
						// Replay resets the timer and then arms it, so the full delay runs again.
						timer.RePlayTimer();
						break;
					}
					default:
						break;
					}

				}
			}

		}
		
	}
}
