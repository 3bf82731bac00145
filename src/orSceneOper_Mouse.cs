/*
 * Picks a scene object at the cursor only on the frame the left mouse button goes down; otherwise
 * returns null.
 */
using UnityEngine;

namespace Origin
{
	public class orSceneOper_Mouse : orSceneOper
	{
		public orSceneOper_Mouse() : base()
		{
			
		}
		
		public override Transform PickupSceneObj(LayerMask mask)
		{
			if(Input.GetMouseButtonDown(0))
			{
				return _PickupObj(Input.mousePosition, mask);
			}
			return null;
		}
	}
	
}
