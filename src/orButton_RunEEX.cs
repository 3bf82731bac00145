/*
 * Runs a configured set of event executers and sets condition flags when OnClick is invoked on
 * this object. Start caches the UIButton on the same object and expands each referenced object
 * into every orConditionEventExecuter component on it, so one entry can add several executers.
 * OnClick then runs those in list order and applies the true flags before the false flags.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
	public class orButton_RunEEX : MonoBehaviour 
	{
		public orConditionEventExecuter[] m_EEXs;
		
		public orConditionEvent_Var[] m_Vars_OnClick_SetTrue;
		public orConditionEvent_Var[] m_Vars_OnClick_SetFalse;

		UIButton mButton;
		List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();

		void Start()
		{
			mButton = GetComponent<UIButton>();
			// Without a UIButton, Start stops before collecting executers, and OnClick does
			// nothing because mButton stays null.
			if( mButton == null )
			{
			    Debug.LogError( "Error: orButton_RunEEX: GetComponent<UIButton>() == null, name:  " + transform.parent.name + "/" + name );
			    return;
			}

			for( int i = 0; i < m_EEXs.Length; ++i )
			{
				if( m_EEXs[i] != null )
				{
					orConditionEventExecuter[] comps = m_EEXs[i].GetComponents<orConditionEventExecuter>();
					for( int j = 0; j < comps.Length; ++j )
						mEEXs.Add( comps[j] );
				}
				else
				{
					Debug.LogError( "Error: orButton_RunEEX.m_EEXs[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
				}
			}


			// Null flag entries are only logged; OnClick skips them.
			for( int i = 0; i < m_Vars_OnClick_SetTrue.Length; ++i )
			{
				if( m_Vars_OnClick_SetTrue[i] == null )
				{
					Debug.LogError( "Error: orButton_RunEEX.m_Vars_OnClick_SetTrue[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
				}
			}

			for( int i = 0; i < m_Vars_OnClick_SetFalse.Length; ++i )
			{
				if( m_Vars_OnClick_SetFalse[i] == null )
				{
					Debug.LogError( "Error: orButton_RunEEX.m_Vars_OnClick_SetFalse[" + i + "] == null, name:  " + transform.parent.name + "/" + name );
				}
			}
		}

		void OnClick()
		{
			if( mButton == null )
				return;
			// A disabled button ignores the click: no executers run and no flags are set.
			if( mButton.enabled == false )
				return;

			for( int i = 0; i < mEEXs.Count; ++i )
			{
				mEEXs[i].Execute();
			}

			orEEXBase.Util_SetVars( m_Vars_OnClick_SetTrue, true );
			// Runs after the true list, so the false values are written last.
			orEEXBase.Util_SetVars( m_Vars_OnClick_SetFalse, false );
		}
	}
}
