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
			// Always returns null, so touch input never picks anything.
			return null;
		}
	}
	
}
