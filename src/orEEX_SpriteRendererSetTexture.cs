/*
 * Replaces a SpriteRenderer's sprite with one built from a texture loaded from Resources. The path
 * comes either from m_FilePathName or from an orVar. Awake checks the references that the chosen
 * mode needs, and Execute does nothing unless those checks passed.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Resources/SpriteRenderer Set Texture")]
	public class orEEX_SpriteRendererSetTexture : orConditionEventExecuter 
	{
		public enum Mode
		{
			String,
			Var,
		};

		public SpriteRenderer m_SpriteRenderer;
		public Mode m_Mode;
		public string m_FilePathName;
		public orVar m_FilePathName_Var;

		bool mIsInited;
		Sprite mSprite;

		protected override void _Awake()
		{
			if( m_SpriteRenderer == null )
			{
				Debug.LogError( "Error: orEEX_SpriteRendererSetTexture.m_SpriteRenderer == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}

			// Only String mode checks the path here. In Var mode the path is read on each execute.
			if( m_Mode==Mode.String && m_FilePathName == string.Empty )
			{
				Debug.LogError( "Error: orEEX_SpriteRendererSetTexture.m_FilePathName == empty, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			
			if( m_Mode==Mode.Var && m_FilePathName_Var == null )
			{
				Debug.LogError( "Error: orEEX_SpriteRendererSetTexture.m_FilePathName_Var == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}


			mIsInited = true;
		
		}

		public override void Execute()
		{
			if( mIsInited == false )
			{
				return;
			}

			if( m_Mode == Mode.Var )
			{
				// This overwrites the serialized path, so later calls and the error message below
				// use the var's value.
				m_FilePathName = m_FilePathName_Var.m_VarValue;
			}

			// Resources.Load takes a path relative to a Resources folder, without the file
			// extension. A missing asset, or one that is not a Texture2D, gives null.
			Texture2D texture = Resources.Load( m_FilePathName ) as Texture2D;

			if( texture != null )
			{
				Rect rec = new Rect( 0,0, texture.width, texture.height );
				// Builds a new Sprite from the whole texture, pivoted at its centre, on every
				// call, and destroys the one the call before built.
				if( mSprite != null )
					Destroy( mSprite );
				mSprite = Sprite.Create( texture, rec, new Vector2( 0.5f, 0.5f ) );
				m_SpriteRenderer.sprite = mSprite;	
			}
			else
			{
				// On failure, the renderer keeps its current sprite.
				Debug.LogError( "Error: orEEX_SpriteRendererSetTexture.Execute().Resources.Load(" + m_FilePathName + ") failed, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}

		}
		
	}
}
