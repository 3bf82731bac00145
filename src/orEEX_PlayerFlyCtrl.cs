/*
 * Switches the assigned orPlayerFly into or out of flying, following m_IsFly, on each execution. A
 * missing reference is logged at awake and skipped on execute.
 */
using UnityEngine;

namespace Origin
{
	public class orEEX_PlayerFlyCtrl : orConditionEventExecuter
	{
		public orPlayerFly m_PlayerFly;
		public bool m_IsFly;

		protected override void _Awake()
		{
			if( m_PlayerFly == null )
			{
				Debug.LogError( "Error: orEEX_PlayerFlyCtrl.m_PlayerFly == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
		}
		
		public override void Execute()
		{
			if( m_PlayerFly == null )
			{
				return;
			}

			m_PlayerFly.PlayerFly( m_IsFly );
		}
	}

}
