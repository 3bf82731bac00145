/*
 * Enables or disables a target button together with the collider on its object, and can also force
 * a visual state when m_State_ is ticked. _Awake checks that the button and its collider exist,
 * and only then marks the component ready; until that has happened, Execute does nothing.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/UI/Button Enable")]
	public class orEEX_ButtonEnable : orConditionEventExecuter 
	{
		public bool      m_Enable = true;
		public UIButton  m_Button;

		public bool      m_State_;
		public UIButtonColor.State m_State;

		Collider mCollider;

		bool     mIsInited = false;

		protected override void _Awake()
		{
			if( m_Button == null )
			{
				Debug.LogError( "Error: orEEX_ButtonEnable.m_Button == null, name:  " + transform.parent.name + "/" + name );
				return;
			}

			mCollider = m_Button.GetComponent<Collider>();
			if( mCollider == null )
			{
				Debug.LogError( "Error: orEEX_ButtonEnable.mCollider == null, name:  " + transform.parent.name + "/" + name );
				return;
			}

			mIsInited = true;
		}

		public override void Execute()
		{
			if( mIsInited == false ) return;

			m_Button.enabled = m_Enable;
			mCollider.enabled = m_Enable;

			if( m_State_ )
				m_Button.SetState( m_State, true );
		}
	}

}
