/*
 * Keeps a bag object on the player's Farseer body and blocks its expand button while the player
 * moves. Start caches the physics body and the button's BoxCollider and logs each missing
 * reference. Update copies the player's position and enables the collider only when the body's
 * linear speed is exactly zero. The State value is only stored and returned here, for other
 * components to set.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;

namespace Origin
{ 
	public class orBag2D : MonoBehaviour {
		public enum State
		{
		  CLOSED,
		  EXPANED,
		  EXPANDING,
		  CLOSING,
		  NUM	
		}

		public FSBodyComponent m_PlayerBody;
		public Transform m_ButtonExpand;
 		private BoxCollider m_ButtonExpandCollider;

		private State mState;
		private Body mBody;

		// Use this for initialization
		void Start () {
			if (m_PlayerBody != null) {
				mBody = m_PlayerBody.PhysicsBody;
			} else {
				Debug.LogError ("Error: orBag2D.m_PlayerBody == null");
			}

			if (m_ButtonExpand != null) {
				m_ButtonExpandCollider = m_ButtonExpand.GetComponent<BoxCollider>();
				if (m_ButtonExpandCollider == null) {
					Debug.LogError ("Error: orBag2D.m_ButtonExpandCollider == null");
				}
			} else {
				Debug.LogError ("Error: orBag2D.m_ButtonExpand == null");
			}
		}
		
		// Update is called once per frame
		void Update () {
			transform.position = m_PlayerBody.transform.position;
			// Any nonzero speed counts as moving, so even slight drift keeps the expand button
			// from taking input.
			if ((mBody.LinearVelocity.Length () > 0)) {
				m_ButtonExpandCollider.enabled = false;
			}
			else {
				m_ButtonExpandCollider.enabled = true;
			}		
		}

		public void SetState (State state) {
			mState = state;
		}

		public State GetState () {
			return mState;
		}
	}
}
