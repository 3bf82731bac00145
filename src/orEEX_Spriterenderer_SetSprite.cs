/*
 * Assigns one Sprite to every listed SpriteRenderer, or clears their sprites, when executed. Start
 * sets the init flag that Execute requires and refuses only when SetSprite mode has no sprite;
 * ClearSprite needs none.
 */
using UnityEngine;

namespace Origin
{
/// 设置精灵渲染器精灵
[ AddComponentMenu( "O/EEX/GameObj/SpriteRenderer Set Sprite" ) ]
public class orEEX_Spriterenderer_SetSprite : orConditionEventExecuter 
{	//-------------------------------------------------------
	//operate type
	public enum Mode
	{
		SetSprite = 0,
		ClearSprite,
	}
	public Mode m_Mode;

    public SpriteRenderer[] m_SpriteRenderers;
	public Sprite m_Sprite;

	private bool mIsInited = false;

    //-------------------------------------------------------
    protected override void _Awake()
	{
	}

    //--------------------
    void Start()
    {
		// Setup runs in Start, not _Awake, so an Execute before this object's first Start returns
		// without effect.
		if( m_Mode == Mode.SetSprite && m_Sprite == null )
		{
			Debug.LogError( "Error: orEEX_Spriterenderer_SetSprite.m_Sprite == null" +
			               ", name: " + transform.parent.name + "/" + name );
			return;
		}
		//--------------------
		mIsInited = true;
    }

    //-------------------------------------------------------
    public override void Execute()
    {
		if( mIsInited == false )
			return;
			
		switch( m_Mode )
		{
		case Mode.SetSprite:
			foreach( var spriteRenderer in m_SpriteRenderers )
				spriteRenderer.sprite = m_Sprite;
			break;
		case Mode.ClearSprite:
			foreach( var spriteRenderer in m_SpriteRenderers )
				spriteRenderer.sprite = null;
			break;
		}
    }
}
}
