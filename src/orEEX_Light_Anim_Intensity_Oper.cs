/*
 * Stops the intensity animations on other objects when executed. _Awake collects every
 * orEEX_Light_Anim_Intensity component on each GameObject referenced by m_EEXs, and Execute calls
 * StopAnim on each collected component. Stop is the only operation, and m_Oper is not read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origin
{
/// 光源动画 操作 intensity
[ AddComponentMenu("O/EEX/Light/Light Anim Intensity Oper") ]
public class orEEX_Light_Anim_Intensity_Oper : orConditionEventExecuter
{   //-------------------------------------------------------
    public enum Oper
    {
        Stop = 0,
    }
    public Oper m_Oper = Oper.Stop;
	public orEEX_Light_Anim_Intensity[] m_EEXs;
    List< orEEX_Light_Anim_Intensity > mEEXs = new List< orEEX_Light_Anim_Intensity >();
	bool mIsInited = false;
	
    //-------------------------------------------------------
    protected override void _Awake()
    {
		if( m_EEXs == null )
		{
			Debug.LogError("Error: orEEX_Light_Anim_Intensity_Oper.m_EEXs == null" +
			                ", name: " + transform.parent.name + "/" + name );
			return;
		}
		for( int i=0; i<m_EEXs.Length; ++i )
		{
			// A null entry aborts setup entirely, so Execute then does nothing, even for
			// components already collected.
			if( m_EEXs[ i ] == null )
			{
				Debug.LogError("Error: orEEX_Light_Anim_Intensity_Oper.m_EEXs[" + i + "] == null" +
				                ", name: " + transform.parent.name + "/" + name );
				return;
			}
			// GetComponents gathers all such components on the referenced object, so an object
			// carrying several animations has all of them stopped.
			var com = m_EEXs[ i ].GetComponents< orEEX_Light_Anim_Intensity >();
			for( int c=0; c<com.Length; ++c )
				mEEXs.Add( com[ c ] );
		}
		//--------------------
		mIsInited = true;
    }

    //-------------------------------------------------------
    public override void Execute()
    {
		if( mIsInited == false )
			return;
				
		for( int i=0; i<mEEXs.Count; ++i )
				mEEXs[ i ].StopAnim();
    }
}
}
