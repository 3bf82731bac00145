/*
 * Drives a click-to-move test. A click on the touch-area layer picks a new target object, sends
 * playerMover to that object's targetPoint child, and hides the triggers child of the previous
 * target. Every frame, once this object's bottom is within 0.1 of the current target's point, that
 * target's triggers child is shown. Mouse down and mouse up are then raycast against the
 * road-trigger layer and only logged. Update runs movement before the trigger check, so one click
 * can select a target and also be tested against triggers in the same frame.
 */
using UnityEngine;

public class RunTest : MonoBehaviour {

	public LayerMask maskRoadTouchArea;
	public LayerMask maskRoadTrigger;
	public PlayerMover playerMover;
	public Transform targetObject;
	
	private Transform prevTargetObject;
	private Camera cam;

	public RunTest ()
	{
	}

	void Start () {
		cam = Camera.main;
		// Seeding prev with a target assigned in the Inspector keeps a click on that same target
		// from being handled as new.
		prevTargetObject = targetObject;
	}

	void Update () {
		PlayerMoveUpdate ();
		TouchAreaTriggerUpdate ();
	}

	private void PlayerMoveUpdate ()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			// set target object
			RaycastHit hit;
			Transform tobj = null;
			if (Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, float.PositiveInfinity, (int)maskRoadTouchArea) == true) {
				tobj = hit.transform;
				// Clicking the current target again does nothing, and so does clicking an area
				// whose targetPoint child is missing or inactive.
				if (tobj != prevTargetObject)
				{
					if (tobj.FindChild("targetPoint") != null)
					{
						GameObject targetPoint = tobj.FindChild("targetPoint").gameObject;
						if (targetPoint.activeSelf)
						{
							// set target object
							targetObject = tobj;
							
							// set player destination
							if (playerMover != false)
							{
								playerMover.SetDestination(targetPoint.transform.position);
							}
							
							// diff target object
							if (prevTargetObject != targetObject)
							{
								// re-touch is not ok
								if (prevTargetObject != null)
								{
									// hide touch areas
									ActivateTouchAreaTriggers(prevTargetObject, false);
								}

								// update prev
								prevTargetObject = targetObject;
							}
						}
					}
				}
			}
		}
	}

	private void TouchAreaTriggerUpdate ()
	{
		// Without a target there is no targetPoint to measure against, so the rest of the frame's
		// trigger handling is skipped as well.
		if (targetObject == null) {
			return;
		}
		
		Vector3 b = targetObject.FindChild("targetPoint").position;
		Vector3 a = this.transform.position;
		// Moves the point from the pivot to the mesh bottom, for example mesh extents.y 0.5 at
		// localScale.y 2 lowers it by 1.
		a.y -= GetComponent<MeshFilter>().mesh.bounds.extents.y * this.transform.localScale.y;	// pos from origion to bottom
		float distance = Vector3.Distance(a, b);
		// Triggers are shown once the player has arrived. Nothing here hides them again; only
		// picking another target does that.
		if (distance <= 0.1f)
		{
			ActivateTouchAreaTriggers(targetObject, true);
		}
	
		if (Input.GetMouseButtonDown(0))
		{
			TouchTrigger();	
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			DragAndDropOnTrigger();
		}
	}

	private void TouchTrigger ()
	{
		RaycastHit hit;
		// get trigger obj
		if (Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, float.PositiveInfinity, (int)maskRoadTrigger) == false) {
			return;
		}

		Debug.LogWarning ("------ trigger touched ----------");
	}
	
	private void DragAndDropOnTrigger ()
	{
		RaycastHit hit;
		// get trigger obj
		if (Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, float.PositiveInfinity, (int)maskRoadTrigger) == false) {
			return;
		}
		
		Debug.LogWarning ("------ drag and drop on trigger ----------");
	}

	/// <summary>
	/// Shows or hides only a direct child named triggers, and does nothing when the target has no
	/// such child.
	/// </summary>
	private void ActivateTouchAreaTriggers (Transform tobj, bool isActive)
	{
		Transform triggers = tobj.FindChild("triggers");
		if (triggers != null)
		{
			triggers.gameObject.SetActive(isActive);
		}
	}
}
