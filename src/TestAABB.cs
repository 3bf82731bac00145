using UnityEngine;
using FarseerPhysics.Collision;

/// <summary>
/// Builds an AABB around the positions of the children.
/// </summary>
public class TestAABB : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The bounds start empty, so the first child sets them.
		AABB aabb;
		aabb =  new AABB();
		aabb.LowerBound.X = aabb.LowerBound.Y = float.MaxValue;
		aabb.UpperBound.X = aabb.UpperBound.Y = float.MinValue;
		for (int i=0; i<transform.childCount; i++)
		{
			Vector3 pos = transform.GetChild(i).transform.position;
			aabb.LowerBound.X = Mathf.Min(aabb.LowerBound.X, pos.x);
			aabb.LowerBound.Y = Mathf.Min(aabb.LowerBound.Y, pos.y);
			aabb.UpperBound.X = Mathf.Max(aabb.UpperBound.X, pos.x);
			aabb.UpperBound.Y = Mathf.Max(aabb.UpperBound.Y, pos.y);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
