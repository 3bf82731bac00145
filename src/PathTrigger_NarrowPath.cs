/*
 * Switches every GameObject in touchAreaTargetPoint on or off together through SetWalkable, which
 * Start and Update never call.
 */
using UnityEngine;

public class PathTrigger_NarrowPath : MonoBehaviour {

	public GameObject [] touchAreaTargetPoint;

	public PathTrigger_NarrowPath () 
	{		
	}
	
	void Start () {
	}
	
	void Update () {
	}

	private void SetWalkable (bool isWalkable) {
		for (int i=0; i<touchAreaTargetPoint.Length; ++i) {
			touchAreaTargetPoint[i].SetActive(isWalkable);
		}
	}
}
