/*
 * Empty abstract MonoBehaviour base that only subclasses can construct.
 */
using UnityEngine;

public abstract class RoadTrigger : MonoBehaviour {

	protected RoadTrigger () 
	{
	}

}
