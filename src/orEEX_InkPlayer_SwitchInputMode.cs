/*
 * Sets the player controller's input mode to m_Mode when executed, and skips all work while the
 * player is off.
 */
using UnityEngine;


namespace Origin
{
	[AddComponentMenu("O/EEX/Player/Switch input mode")]
	public class orEEX_InkPlayer_SwitchInputMode : orConditionEventExecuter
	{
		
		public orPlayerControl2D.InputMode m_Mode;

		orPlayerControl2D mPlayerCtrl2D;


		protected override void _Awake()
		{
			
		}
		
		void Start()
		{
			if( orGameObjRef.Instance().M_IsPlayerOn  == false )
			{
				return;
			}
			
			mPlayerCtrl2D = FindObjectOfType<orPlayerControl2D>();
			if( mPlayerCtrl2D == null )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_SwitchInputMode.mPlayerCtrl2D == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
		}
		
		public override void Execute()
		{
			// Checked again here because Start returns early, leaving the controller null, when
			// the player was off or no controller was found.
			if( orGameObjRef.Instance().M_IsPlayerOn  == false || mPlayerCtrl2D == null )
			{
				return;
			}
			
			mPlayerCtrl2D.SetInputMode( m_Mode );
		}	
	}
}
