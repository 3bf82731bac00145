/*
 * Empty MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;

namespace Origin {
	public class orTrigger_PickupHook : MonoBehaviour 
	{
		
		
	}
	
}
