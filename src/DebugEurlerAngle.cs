using UnityEngine;

public class DebugEurlerAngle : MonoBehaviour {

	public DebugEurlerAngle () 
	{
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Logs every frame while enabled, for inspecting rotation values.
		Debug.Log ("eulerAngle: " + this.transform.eulerAngles + "   rot: " + this.transform.rotation);
	}
}
