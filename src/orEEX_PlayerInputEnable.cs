/*
 * Sets the ink scene player's InputEnable to m_IsInputEnable when executed and a player exists.
 * Awake always logs an error that names a replacement component.
 */
using UnityEngine;

namespace Origin
{
	public class orEEX_PlayerInputEnable : orConditionEventExecuter 
	{
		public bool m_IsInputEnable;
		protected override void _Awake()
		{
			Debug.LogError ("Use orEEX_PlayerInput_Enable to replace me");
		}
	
		public override void Execute()
		{
			if (orGameObjRef.Instance ().GetInkScenePlayer () != null) 
			{
				orGameObjRef.Instance ().GetInkScenePlayer ().InputEnable = m_IsInputEnable;			
			}
		}	
	}
}
