/*
 * Base trigger that holds one active flag; subclasses override SetActive to react when it changes.
 */
using UnityEngine;

namespace Origin
{
	public abstract class orTrigger : MonoBehaviour
	{
		private bool mIsActive = false;
		
		public virtual void SetActive(bool active)
		{
			mIsActive = active;
		}	
		public bool IsActive()
		{
			return mIsActive;
		}
	}
	
}
