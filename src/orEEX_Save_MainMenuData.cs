/*
 * Saves main-menu data through the scene's orMainMenuFrame each time it executes. The frame is
 * found once at awake, and execution is skipped when the frame is missing or destroyed.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/SaveLoad/Save MainMenu Data")]
	public class orEEX_Save_MainMenuData : orConditionEventExecuter 
	{
		orMainMenuFrame mMainMenuFrame;

		protected override void _Awake()
		{
			mMainMenuFrame = FindObjectOfType<orMainMenuFrame>();
			if( mMainMenuFrame == null )
			{
				Debug.LogError( "Error: orEEX_Save_MainMenuData.FindObjectOfType<orMainMenuFrame>() == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
		}
	
		public override void Execute()
		{
			if( mMainMenuFrame )
			{
				mMainMenuFrame.Save();
			}
		}	
	}
}
