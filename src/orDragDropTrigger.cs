/*
 * Placeholder component whose Start only logs an error saying not to use it; Update is empty.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// 负责 OrDragDrop
	/// </summary>
	public class orDragDropTrigger : MonoBehaviour 
	{
		
		
		private void Start () 
		{
			Debug.LogError("Error: orDragDropTrigger.don't use me !, name: " + transform.parent.name + "/" + name);
		}
		private void Update () 
		{
		
		}
	}
	
}
