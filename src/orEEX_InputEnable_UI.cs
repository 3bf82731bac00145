/*
 * Sets each listed UIPanel's enabled state to m_Enable when executed, and does nothing when no
 * panel array is assigned.
 */
using UnityEngine;

namespace Origin
{
/// ui 输入状态
[ AddComponentMenu( "O/EEX/Input/UI Input Enable" ) ]
public class orEEX_InputEnable_UI : orConditionEventExecuter 
{	//-------------------------------------------------------
	public UIPanel[] m_UIPanels;
	public bool m_Enable = true;

    //-------------------------------------------------------
    protected override void _Awake()
	{
	}

    //-------------------------------------------------------
    public override void Execute()
    {
		if( m_UIPanels == null )
			return;
			
		for( int i=0; i<m_UIPanels.Length; ++i )
        	m_UIPanels[ i ].enabled = m_Enable;
    }
}
}
