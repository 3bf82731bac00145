/*
 * Marks a Steam achievement as unlocked and shows its matching sprite. Awake rejects the ACH_NUM
 * default, finds SteamStatsAndAchievements and orSteamFrame, and collects one UISprite for each
 * achievement from the children of m_AchSpriteRoot named after each enum value. Execute does
 * nothing unless all of that succeeded.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu ("O/EEX/Platform/Steam/UnlockArchievement")]
	public class orEEX_Steam_UnlockArch : orConditionEventExecuter 
	{
		/// <summary>
		/// ACH_NUM serves both as the achievement count and as the unset value that awake rejects.
		/// </summary>
		public SteamStatsAndAchievements.Achievement m_UnlockAchID = SteamStatsAndAchievements.Achievement.ACH_NUM; 
		public Transform m_AchSpriteRoot;

		UISprite[] mAchSprites;
		SteamStatsAndAchievements mSteamSAA;
		orSteamFrame mSteamFrame;

		bool mIsInited;

		protected override void _Awake ()
		{
			if( m_UnlockAchID == SteamStatsAndAchievements.Achievement.ACH_NUM )
			{
				Debug.LogError( "Error: orEEX_Steam_UnlockArch().m_UnlockAchID is invalid, name: " + gameObject.transform.parent.name+"/"+gameObject.name );	
				return;
			}

			mSteamSAA = FindObjectOfType<SteamStatsAndAchievements>();
			if( mSteamSAA == null )
			{
				Debug.LogError( "Error: orEEX_Steam_UnlockArch().mSteamSAA == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );	
				return;
			}

			mSteamFrame = FindObjectOfType<orSteamFrame>();
			if( mSteamFrame == null )
			{
				Debug.LogError( "Error: orEEX_Steam_UnlockArch().mSteamFrame == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );	
				return;
			}
			
			mAchSprites = new UISprite[(int)SteamStatsAndAchievements.Achievement.ACH_NUM];
			for( int i = 0; i < (int)SteamStatsAndAchievements.Achievement.ACH_NUM; ++i )
			{
				// The enum value's name is used as the child node name, so each achievement needs
				// a child with exactly that name.
				string childName = ((SteamStatsAndAchievements.Achievement)i).ToString();
				
				Transform t = m_AchSpriteRoot.FindChild( childName );
				if( t == null )
				{
					Debug.LogError( "Error: orEEX_Steam_UnlockArch().can't find sprite name:" + childName + ", name: " + gameObject.transform.parent.name+"/"+childName );
					return;
				}
				mAchSprites[i] = t.GetComponent<UISprite>();
				if( mAchSprites[i] == null )
				{
					Debug.LogError( "Error: orEEX_Steam_UnlockArch().m_AchSprites["+i+"] is note UISprite, name: " + gameObject.transform.parent.name+"/"+childName );
					return;
				}
				
			}


			mIsInited = true;
		}
		
		public override void Execute()
		{
			if( mIsInited == false )
			{
				return;
			}

			mSteamFrame.SetLastUnlockedAchID( m_UnlockAchID, true );

			// The Steam unlock event fires only for an ID above the last one unlocked. For
			// example, with 2 as the last unlocked, ID 3 fires it and ID 1 does not; the frame is
			// updated either way.
			if( (int)m_UnlockAchID > mSteamSAA.GetLastUnlockedArchID() )
			{
				mSteamSAA.Event_UnlockAchievement( m_UnlockAchID );
			}

			// All sprites are hidden first, so only the sprite for this achievement is left
			// showing.
			for( int i = 0; i < (int)SteamStatsAndAchievements.Achievement.ACH_NUM; ++i )
			{
				mAchSprites[i].gameObject.SetActive( false );
			}
			mAchSprites[(int)m_UnlockAchID].gameObject.SetActive( true );
		}	
	}
}
