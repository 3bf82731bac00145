/*
 * Tracks whether a Farseer body is standing on something. Start subscribes OnCollisionEvent to the
 * body and creates the contact list. Each collision that is not a sensor and not in a no-jump
 * group adds its contact once. Update drops contacts that no longer touch, and IsGrounded reports
 * whether any remain.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using System.Collections.Generic;

namespace Origin
{
	public class orGroundCheckSphere : MonoBehaviour {
		public FSCollisionGroup[] m_NoJumpCG;
		
		private Body mBody;
		private List<Contact> mLastContacts;

		void Start () {
			for (int i=0; i < m_NoJumpCG.Length; ++i) {
				if (m_NoJumpCG[i] == null) {
					Debug.LogError ("Error: orGroundCheckSphere.m_NoJumpCG["+i+"] == null");
				}
			}
			// Start needs an FSBodyComponent on this same object, and the handler is attached
			// before the list exists.
			mBody = this.GetComponent<FSBodyComponent> ().PhysicsBody;
			mBody.OnCollision += OnCollisionEvent;
			mLastContacts = new List<Contact> ();
		}
				
		/// <summary>
		/// Update this instance.
		/// data update
		/// </summary>
		void Update () {
			if (mLastContacts.Count > 0) {
				for (int i=0; i < mLastContacts.Count; ++i) {
					// After a removal the next contact moves into slot i, so i is stepped back to
					// test that slot again.
					if (!mLastContacts[i].IsTouching()) {
						mLastContacts.RemoveAt(i);
						--i;
					}
				}
			}
		}

		public Body GetBody () {
			return this.GetComponent<FSBodyComponent> ().PhysicsBody;
		}
		
		private bool OnCollisionEvent (
		                               Fixture fixtureA, 
		                               Fixture fixtureB, 
		                               Contact contact) {
			if (fixtureB.IsSensor) {
				return true;
			}
			for (int i=0; i < m_NoJumpCG.Length; ++i) {
				// Categories are compared for exact equality, not by overlapping bits, so only
				// fixtures whose categories equal a group's BelongsTo are excluded.
				if (fixtureB.CollisionCategories == m_NoJumpCG[i].BelongsTo) {
					return true;
				}
			}
			
			if (!mLastContacts.Contains (contact)) {
				mLastContacts.Add (contact);
			}
			
			// Every branch returns true, which leaves the contact active in Farseer; filtering
			// only decides what counts as ground.
			return true;
		}

		public bool IsGrounded () {
			if (mLastContacts.Count > 0) {
				return true;
			}
			return false;
		}
	}
}
