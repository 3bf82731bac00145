/*
 * Runs one application-level action each time the executer fires, chosen by m_Func: it either
 * quits the player or opens m_URL through Application.OpenURL.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Sys/Application Func")]
	public class orEEX_ApplicationFunc : orConditionEventExecuter 
	{
		public enum Func
		{
			QuitApp,
			OpenURL,
		};
		public Func m_Func;
		
		public string m_URL;
		
		protected override void _Awake()
		{
			
		}
		
		public override void Execute()
		{
			switch( m_Func )
			{
			case Func.QuitApp:
			{
				Application.Quit();
				break;
			}
			case Func.OpenURL:
			{
				Application.OpenURL( m_URL );
				break;
			}
			}
		}
		
	}
}
