/*
 * Cancels ink drawing in progress when executed. _Awake checks that an event type is chosen and
 * finds the scene's InkComponent. It sets the init flag only if both checks pass, and Execute does
 * nothing until that flag is set.
 */
using UnityEngine;

namespace Origin
{
/// 笔墨系统事件
[ AddComponentMenu( "O/EEX/Ink/InkSys Event" ) ]
public class orEEX_InkSys_Event : orConditionEventExecuter 
{	//-------------------------------------------------------
	public enum InkEventType
	{
		None,

		CancelDrawInk,
	}
	public InkEventType m_EventType = InkEventType.None;


	private InkComponent mInkSys;
	private bool mIsInited = false;

    //-------------------------------------------------------
    protected override void _Awake()
	{
		if( m_EventType == InkEventType.None )
		{
			Debug.LogError( "Error: orEEX_InkSysEvents().m_EventType invaid" +
			               ", name: " + transform.parent.name + "/" + name );
			return;
		}
        // FindObjectOfType returns the first active InkComponent it finds, so this executer drives
        // a single ink system.
        mInkSys = FindObjectOfType< InkComponent >();
        if( mInkSys == null )
        {
            Debug.LogError( "Error: orEEX_InkSysEvents().mInkSys == null" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
		mIsInited = true;
	}


    //-------------------------------------------------------
    public override void Execute()
    {
		if( mIsInited == false )
			return;
			
		//handle EventType
		switch( m_EventType )
		{
		case InkEventType.CancelDrawInk:
			mInkSys.CancelDrawingInk();
			break;
		// None is the only other value, and it fails _Awake, so a None executer never gets past
		// the init guard.
		default:
			break;
		}
    }
}
}
