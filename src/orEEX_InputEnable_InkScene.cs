/*
 * Applies a preset of ink-scene input switches when executed. It enables or disables the ink
 * operator and picks which ink commands are allowed: draw, erase, both or none. It then turns
 * player input on or off and sends a bit mask of forbidden player actions. The ink system is
 * looked up through orGameObjRef on every Execute; if it is missing, an error is logged and the
 * player settings are not applied either.
 */
using UnityEngine;

namespace Origin
{
/// 禁止场景输入
[ AddComponentMenu( "O/EEX/Input/InkScene Input Enable" ) ]
public class orEEX_InputEnable_InkScene : orConditionEventExecuter 
{	//-------------------------------------------------------
	//if all false : not enable any input
	public bool m_InputEnable_Ink = true;
	public bool m__Ink_Draw_ = true;
	public bool m__Ink_Erase_ = true;

	public string m_____________________ = "----------------------------";

	public bool m_InputEnable_Player = true;
	public bool m_PlayerAction_Walk = true;
	public bool m_PlayerAction_Jump = true;
    public bool m_PlayerAction_FreezeJump = true;

    //-------------------------------------------------------
    protected override void _Awake()
    {
    }

    //-------------------------------------------------------
    public override void Execute()
    {
		if( enabled == false )
			return;
			
		//Ink
		var ink = orGameObjRef.Instance().GetInkSystem();
		if( ink == null )
		{
			Debug.LogError( "Error: orEEX_InputEnable_InkScene. GetInkSystem() == null" +
			               ", name: " + transform.parent.name + "/" + name );
			return;
		}

		//---------- ink
		var oper = ink.GetInkOperator();
		if( oper != null )
		{
			oper.Enable( m_InputEnable_Ink );
			// The two flags map to one command set: both true gives All, draw only gives Draw,
			// erase only gives Erase, and neither gives None.
			if( m__Ink_Draw_ == true && m__Ink_Erase_ == true )
				oper.EnableOperCmd( InkOperCmd.All );
			else if( m__Ink_Draw_ == true && m__Ink_Erase_ == false )
				oper.EnableOperCmd( InkOperCmd.Draw );
			else if( m__Ink_Draw_ == false && m__Ink_Erase_ == true )
				oper.EnableOperCmd( InkOperCmd.Erase );
			else
				oper.EnableOperCmd( InkOperCmd.None );

            // Turning ink input off overrides the command choice above, so no command stays
            // enabled while the operator is disabled.
            if (m_InputEnable_Ink == false)
            {
                oper.EnableOperCmd(InkOperCmd.None);
            }
		}

        //---------- player
        var player = orGameObjRef.Instance().GetInkScenePlayer();
        if( player != null )
        {
            player.InputEnable = m_InputEnable_Player;
            //--------------------
            uint action = 0;
            action |= (uint)( m_PlayerAction_Walk == false ? ( 1 << 0 ) : 0 );
            action |= (uint)( m_PlayerAction_Jump == false ? ( 1 << 1 ) : 0 );
            action |= (uint)( m_PlayerAction_FreezeJump == false ? ( 1 << 2 ) : 0 );

            // With player input off, all three bits (7) are set whatever the per-action flags say.
            if( m_InputEnable_Player == false )
                action = 7;

            player.SetActionForbid( action );
        }
    }
}
}
