/*
 * Turns player input on or off when executed and chooses how by scene type. In a big scene it
 * toggles the road-touch pickup mask of the scene's orSceneObjPicker. In any other scene it
 * enables or disables the ink operator and the ink-scene player's input through orGameObjRef.
 */
using UnityEngine;

namespace Origin
{
/// 禁止玩家输入
[ AddComponentMenu( "O/EEX/Input/Player Input Enable" ) ]
public class orEEX_PlayerInput_Enable : orConditionEventExecuter 
{	//-------------------------------------------------------
    public bool m_InputEnable = true;

    //-------------------------------------------------------
    protected override void _Awake()
    {
    }

    //-------------------------------------------------------
    public override void Execute()
    {
		// A disabled component ignores Execute calls.
		if( enabled == false )
			return;

		if( orGameObjRef.Instance().GetSceneType () ==orGameObjRef.SceneType.BigScene )
		{
			orSceneObjPicker sop = FindObjectOfType< orSceneObjPicker >();
			if( sop == null )
				return;
			sop.EnablePickupMask( orSceneObjPicker.PickupMaskID.RoadTouchArea, m_InputEnable );
		}
		else
		{
			//Ink
			var ink = orGameObjRef.Instance().GetInkSystem();
			// Without an ink system, neither the operator nor the player is changed.
			if( ink == null )
			{
				Debug.LogError( "Error: orEEX_Input_Enable. GetInkSystem() == null" +
				               ", name: " + transform.parent.name + "/" + name );
				return;
			}
			var oper = ink.GetInkOperator();
			if( oper != null )
				oper.Enable( m_InputEnable );
			var player = orGameObjRef.Instance().GetInkScenePlayer();
			if( player != null )
				player.InputEnable = m_InputEnable;
		}
    }
}
}
