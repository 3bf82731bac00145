/*
 * Loads the scene named by m_SceneName when executed, using SceneManager's default single mode,
 * which replaces the loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
	[AddComponentMenu("O/EEX/Sys/Load Scene")]
	public class orEEX_LoadScene : orConditionEventExecuter 
	{
		public string m_SceneName = string.Empty;
		
		
		protected override void _Awake()
		{
			
		}
		
		public override void Execute()
		{
			SceneManager.LoadScene( m_SceneName );
		}
		
	}
}
