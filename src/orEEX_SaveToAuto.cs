/*
 * Saves game state through the scene's orGameFrame on each execution. The frame is looked up once
 * at awake, and execution does nothing if none was found.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/SaveLoad/SaveToAuto")]
	public class orEEX_SaveToAuto : orConditionEventExecuter 
	{
		orGameFrame mGameFrame;

		protected override void _Awake()
		{
			mGameFrame = FindObjectOfType<orGameFrame>();
			if( mGameFrame == null )
			{
				Debug.LogError( "Error: orEEX_SaveToAuto.FindObjectOfType<mGameFrame>() == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
		}
	
		public override void Execute()
		{
			// This is Unity's object-to-bool test, so a frame that has been destroyed is also
			// skipped.
			if( mGameFrame )
			{
				mGameFrame.Save();
			}
		}	
	}
}
