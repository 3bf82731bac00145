/*
 * Scene picker for TV control input that always returns null.
 */
using UnityEngine;

namespace Origin
{
	public class orSceneOper_TVControl : orSceneOper
	{
		public orSceneOper_TVControl() : base()
		{
		
		}
		
		public override Transform PickupSceneObj(LayerMask mask)
		{
			return null;
		}
	}
}
