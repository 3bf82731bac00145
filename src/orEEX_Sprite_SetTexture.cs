/*
 * Loads a texture from Resources and builds a new Sprite from it for each target SpriteRenderer
 * when executed. Targets are either the assigned renderers or, in Var mode, renderers found on
 * each Execute by GameObject names held in orVars. The texture name is either a fixed string or an
 * orVar's value. Start normalizes the path, checks the fallback sprite and the targets, and sets
 * the init flag that Execute needs. When loading fails, the texture and rect of
 * m_EmptyTextureSprite are used instead.
 */
using UnityEngine;

namespace Origin
{
/// 设置精灵的图片
[ AddComponentMenu( "O/EEX/GameObj/Set Sprite Texture" ) ]
public class orEEX_Sprite_SetTexture : orConditionEventExecuter 
{	//-------------------------------------------------------
	//operate type
	public enum SpriteType
	{
		Obj = 0,//for each SpriteRenderer of m_SpriteRenderers[]
		Var = 1,//m_SpriteRenderers[] will be created by var
	}
	public SpriteType m_SpriteType;

	//-------------------------------------------------------
	//texture name source
	public enum TextureType
	{
		String = 0,//new texture name
		Var = 1,//new texture name in varBase.m_VarValue
	}
	public TextureType m_TextureType;
    public string m_Str_TextureName;
    public orVar m_Var_TextureName;
	//-------------------------------------------------------
	public SpriteRenderer[] m_SpriteRenderers;

	/// <summary>
	/// Used only in Var mode; each entry names one GameObject, and entry i fills renderer slot i.
	/// </summary>
	public orVar[] m_SpriteNames;

    //New Texture path
    public string m_TexturePath;

    //old texture trect
    public Rect m_TextureRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

	// New Texture pivot
	public Vector2 m_TexturePivot = new Vector2( 0.5f, 0.5f );

    //New Texture trect, if false , use m_TextureRect 
    public bool m_TextureRectCustom_;

    /// <summary>
    /// Start requires this sprite to have a texture, because Execute uses that texture when loading
    /// fails.
    /// </summary>
    public SpriteRenderer m_EmptyTextureSprite;

    public string m________________ = "----------------";
    public string m_________________ = "----------------";

    bool mIsInited;

	//-------------------------------------------------------
    protected override void _Awake()
	{
	}

    //--------------------
    void Start()
    {
        // Appends a trailing slash so path and name join correctly: "Tex" plus "a" becomes
        // "Tex/a". An empty path loads the name from the Resources root.
        if( m_TexturePath.Length > 0 )
        {
			if( m_TexturePath[ m_TexturePath.Length - 1 ].ToString() != "/" )
				m_TexturePath += "/";
        }
        if( m_EmptyTextureSprite == null )
        {
            Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_EmptyTextureSprite == null" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
        if( m_EmptyTextureSprite.sprite == null )
        {
            Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_EmptyTextureSprite.sprite == null" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
        if( m_EmptyTextureSprite.sprite.texture == null )
        {
            Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_EmptyTextureSprite.sprite.texture == null" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
		if( m_SpriteType == SpriteType.Obj )
		{
			if( m_SpriteRenderers == null )
			{
				Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_Sprites == null" +
				               ", name: " + transform.parent.name + "/" + name );
				return;
			}

			//--------------------
			for( int i=0; i<m_SpriteRenderers.Length; ++i )
			{
				if( m_SpriteRenderers[ i ] == null )
				{
					Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_SpriteRenderers[" + i + "] == null" +
					               ", name: " + transform.parent.name + "/" + name );
					return;
				}
			}
		}
		//var
		else
		{
			if( m_SpriteNames == null )
			{
				Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_SpriteNames == null" +
				               ", name: " + transform.parent.name + "/" + name );
				return;
			}
			//--------------------
			for( int i=0; i<m_SpriteNames.Length; ++i )
			{
				if( m_SpriteNames[ i ] == null )
				{
					Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_SpriteNames[" + i + "] == null" +
					               ", name: " + transform.parent.name + "/" + name );
					return;
				}
			}
			//--------------------
			m_SpriteRenderers = new SpriteRenderer[ m_SpriteNames.Length ];
		}
		if( m_TextureType == TextureType.Var )
		{
			if( m_Var_TextureName == null )
			{
				Debug.LogError( "Error: orEEX_Sprite_SetTexture.m_Var_TextureName == null" +
				               ", name: " + transform.parent.name + "/" + name );
				return;
			}
		}
		mIsInited = true;
    }

    //--------------------
    public override void Execute()
    {
		// A failed check in Start has been logged; nothing is set up to run.
		if( mIsInited == false )
			return;
		// init sprite, if is var 
		if( m_SpriteType == SpriteType.Var )
		{
			//search from var
			for( int i=0; i<m_SpriteNames.Length; ++i )
			{
				// A name that is not found gives a null slot, as does an object without a
				// SpriteRenderer; the load loop skips null slots.
				GameObject temObj = GameObject.Find( m_SpriteNames[ i ].m_VarValue );
				if( temObj != null )
					m_SpriteRenderers[ i ] = temObj.GetComponent< SpriteRenderer >();
				else
					m_SpriteRenderers[ i ] = null;
			}
		}
		// The name is read once per Execute, so every renderer in a call gets the same texture
		// name.
		string tex_name = m_Str_TextureName;
		if( m_TextureType == TextureType.Var )
		tex_name = m_Var_TextureName.m_VarValue;
        //load
		for( int i=0; i<m_SpriteRenderers.Length; ++i )
		{
			if( m_SpriteRenderers[ i ] == null )
				continue;
			
            // The texture is loaded inside the loop, so each non-null renderer gets its own Sprite
            // built from the same resource.
            Texture2D tex2D = Resources.Load( m_TexturePath + tex_name ) as Texture2D;
            Rect rect = m_TextureRect;
            if( tex2D == null )
            {
                Debug.LogError( "Error: orEEX_Sprite_SetTexture.Execute().Load Texture["+ tex_name + "] failed:" +
                                ", name: " + transform.parent.name + "/" + name );
                // The fallback rect is used for this sprite only; m_TextureRect is kept for later
                // calls.
                tex2D = m_EmptyTextureSprite.sprite.texture;
                rect = m_EmptyTextureSprite.sprite.rect;
            }
            // Unless a custom rect is requested, the sprite covers the whole texture, and this
            // also overrides the fallback rect. For example, a 256x128 texture gives Rect(0, 0,
            // 256, 128), in pixels.
            if( m_TextureRectCustom_ == false )
                rect = new Rect( 0.0f, 0.0f, tex2D.width, tex2D.height );
			// The pivot is normalized to the rect, so (0.5, 0.5) centres the sprite.
			m_SpriteRenderers[ i ].sprite = Sprite.Create( tex2D, rect, m_TexturePivot );
            if( m_SpriteRenderers[ i ].sprite.texture == null )
            {
                Debug.LogError( "Error: orEEX_Sprite_SetTexture.Execute().Sprite.Create().["+ tex_name + "] failed:" +
                                ", name: " + transform.parent.name + "/" + name );
                // Returning here leaves the remaining renderers unchanged for this call.
                return;
            }
		}
    }
}
}
