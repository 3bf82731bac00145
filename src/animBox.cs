using UnityEngine;

public class animBox : MonoBehaviour {

	private Animator mAnim;

	public animBox () 
	{
	}

	// Use this for initialization
	void Start () {
		mAnim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	  // GetMouseButton stays true while held, so the trigger is set each frame.
	  if (Input.GetMouseButton(0))
	  {
	  	mAnim.SetTrigger ("Shake");
	  }  	
	}
}
