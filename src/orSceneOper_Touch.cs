using UnityEngine;

namespace Origin
{
	public class orSceneOper_Touch : orSceneOper
	{
		public orSceneOper_Touch() : base()
		{
		
		}
		
		public override Transform PickupSceneObj(LayerMask mask)
		{
			// Returns a hit only on the frame the first touch begins, otherwise null.
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
			{
				return _PickupObj(Input.touches[0].position, mask);
			}
			return null;
		}
	}
	
}
