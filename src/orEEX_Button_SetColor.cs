/*
 * Replaces a button's defaultColor with m_NormalColor when Execute runs. This happens only if
 * m_NormalColor_ is ticked and _Awake found a button assigned; otherwise Execute leaves the button
 * unchanged.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/UI/Button Set Color")]
	public class orEEX_Button_SetColor : orConditionEventExecuter 
	{
		public UIButton  m_Button;

		public bool      m_NormalColor_;
		public Color     m_NormalColor;

		bool     mIsInited = false;

		protected override void _Awake()
		{
			if( m_Button == null )
			{
				Debug.LogError( "Error: orEEX_Button_SetColor.m_Button == null, name:  " + transform.parent.name + "/" + name );
				return;
			}

			mIsInited = true;
		}

		public override void Execute()
		{
			if( mIsInited == false ) return;

			if( m_NormalColor_ ) m_Button.defaultColor = m_NormalColor;
		}
	}

}
