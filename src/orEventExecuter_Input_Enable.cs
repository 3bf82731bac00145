/*
 * Switches scene ink input and a set of UI panels when executed. _Awake caches the ink operator
 * from orGameObjRef's ink system. Execute enables or disables that operator if one was found, and
 * sets each non-null panel's enabled state.
 */
using UnityEngine;

namespace Origin
{
/// ui 输入状态
[ AddComponentMenu( "O/EEX/Input/UI InputEnable" ) ]
public class orEventExecuter_Input_Enable : orConditionEventExecuter 
{	//-------------------------------------------------------
	public UIPanel[] m_UIPanels;
    private InkOperator mInkOper;

	public bool m_IsSceneInputEnable = true;
	public bool m_IsUIInputEnable = true;

    //-------------------------------------------------------
    protected override void _Awake()
	{
		for( int i=0; i<m_UIPanels.Length; ++i )
		{
			if( m_UIPanels[ i ] == null )
			{
				Debug.LogError( "Error: orEventExecuter_Input_Enable. vars == null" +
				               ",  obj name: " + transform.parent.name + "/" + name +
				               "\nm_UIPanels[" + i + "] == " + m_UIPanels[ i ] );
				// Returning here also skips caching the ink operator, so Execute then changes only
				// the panels.
				return;
			}
		}
		var inkSys = orGameObjRef.Instance().GetInkSystem();
		if( inkSys != null )
			mInkOper = inkSys.GetInkOperator();
	}

    //-------------------------------------------------------
    public override void Execute()
    {
        if (mInkOper != null)
            mInkOper.Enable(m_IsSceneInputEnable);

		for( int i=0; i<m_UIPanels.Length; ++i )
			if( m_UIPanels[ i ] != null )
				m_UIPanels[ i ].enabled = m_IsUIInputEnable;
    }
}
}
