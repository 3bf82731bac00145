/*
 * Copies its own m_IsAreaEnabled value onto a referenced orButton_DisablePlayerInputArea when run.
 * A missing reference is logged in _Awake, and Execute then simply does nothing.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/UI/DisablePlayerInputArea Ctrl")]
	public class orEEX_DisablePlayerInputAreaCtrl : orConditionEventExecuter 
	{
		public orButton_DisablePlayerInputArea m_Obj;
		
		public bool m_IsAreaEnabled = true;

		protected override void _Awake()
		{
			if( m_Obj == null )
			{
				Debug.LogError( "Error: orEEX_DisablePlayerInputAreaCtrl.m_Obj == null, name:  " + transform.parent.name + "/" + name );
			}
		}

		public override void Execute()
		{
			if( m_Obj )
				m_Obj.m_IsAreaEnabled = m_IsAreaEnabled;
		}
	}

}
