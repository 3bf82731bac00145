/*
 * Base for input schemes that pick a scene object. It caches Camera.main at construction, and
 * _PickupObj casts an unlimited ray through a screen point against the layer mask and returns the
 * hit transform or null.
 */
using UnityEngine;

namespace Origin 
{
	
	public abstract class orSceneOper
	{
		private Camera mCamera = null;
		
		public abstract Transform PickupSceneObj(LayerMask mask);
		
		public orSceneOper()
		{
			mCamera = Camera.main;
		}
		
		/// <summary>
		/// Picks up a object in the scene
		/// </summary>
		/// <returns>The <see cref="UnityEngine.Transform"/>.</returns>
		protected Transform _PickupObj(Vector3 screenPos, LayerMask mask)
		{
			if(!mCamera)
			{
				return null;
			}
			
			RaycastHit hit;
			if(!Physics.Raycast(mCamera.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity, mask)) 
			{
				return null;
			}
			else
			{
				return hit.transform;
			}
		}
		
	}
	
}
