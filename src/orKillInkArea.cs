/*
 * Removes ink objects that touch this object's Farseer body. Start collects the physics bodies of
 * the listed Ink objects, fetches the ink system from orGameObjRef and subscribes OnCollisionEvent
 * to this body. The collision callback only queues the other fixture's GameObject, once each, when
 * it is in the ink collision group or is one of the listed bodies. FixedUpdate then passes the
 * queue to KillInkObj outside the physics callback and clears it.
 */
using UnityEngine;
using FarseerPhysics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using System.Collections.Generic;

namespace Origin
{
    // require: FSBodyComponent
    public class orKillInkArea : MonoBehaviour
    {
        /// <summary>
        /// Ink matched by category: a fixture counts when its categories equal this group's
        /// BelongsTo.
        /// </summary>
        public FSCollisionGroup m_InkCollisionGroup;
        public Ink [] m_InkBodies;

        private InkComponent mInkComponent;
        private Body mBody;
        /// <summary>
        /// Bodies matched by identity, resolved once in Start from m_InkBodies.
        /// </summary>
        private List<Body> mKillInkBodies = new List<Body>();
        /// <summary>
        /// Queue filled from collisions and emptied in FixedUpdate; it holds no duplicates.
        /// </summary>
        private List<GameObject> mKillInkObjs = new List<GameObject>();


        // Use this for initialization
        void Start()
        {
            // Either source alone is enough; it is an error only when both are empty.
            if(m_InkCollisionGroup == null &&  m_InkBodies.Length==0)
            {
                Debug.LogError(" Error:  orKillInkArea , m_InkCollisionGroup == null && m_InkBodies.Length == 0, name: " + name);
            }
            for (int i = 0; i < m_InkBodies.Length; i++)
            {
                if (m_InkBodies[i] == null)
                {
                    Debug.LogError(" Error:  orKillInkArea.m_InkBodies[" + i + "] == null, name: " + name);
                    continue;
                }
                FSBodyComponent bodyComp = m_InkBodies[i].GetComponent<FSBodyComponent>();
                if (bodyComp == null)
                {
                    Debug.LogError(" Error:  orKillInkArea.m_InkBodies[" + i + "].Get FSBodyComponent failed, name: " + name);
                    continue;
                }
                // Listed objects without an FSBodyComponent are skipped after logging, so they can
                // never match.
                mKillInkBodies.Add(bodyComp.PhysicsBody);
            }
            mInkComponent = orGameObjRef.Instance().GetInkSystem();
            if(mInkComponent ==null)
            {
                Debug.LogError(" Error:  orKillInkArea , mInkComponent == null, name: " + name);                
            }

            // This object must carry an FSBodyComponent, or this line throws and no collisions are
            // handled.
            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += new OnCollisionEventHandler(OnCollisionEvent);
        }
        void FixedUpdate()
        {
            // batch kill Ink obj
            if (mKillInkObjs.Count > 0)
            {
                int i = 0;
                foreach (GameObject o in mKillInkObjs)
                {
                    // The comparison is i <= 3, so indices 0 to 3, four objects, get true. With 6
                    // queued, the flags are true, true, true, true, false, false.
                    const int FAST_KILL_MAX_COUNT = 3;

                    mInkComponent.KillInkObj(o, i<= FAST_KILL_MAX_COUNT? true:false);
                    i++;
                }
                // Cleared after the loop so that each object is passed to KillInkObj only once.
                mKillInkObjs.Clear(); 
            }

        }
		bool OnCollisionEvent(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
            // fixtureB is taken as the other body's fixture. Matching needs exact equality of the
            // category flags, so a fixture with extra category bits is not matched by group.
            if (m_InkCollisionGroup != null && fixtureB.CollisionCategories == m_InkCollisionGroup.BelongsTo)
            {
                // Contains is a linear scan, which keeps an object from being queued twice when
                // several of its fixtures touch.
                if (mKillInkObjs.Contains(fixtureB.Body.UserFSBodyComponent.gameObject) == false)
                    mKillInkObjs.Add(fixtureB.Body.UserFSBodyComponent.gameObject);
            }
            for (int i = 0; i < mKillInkBodies.Count; i++)
            {
                if (fixtureB.Body == mKillInkBodies[i])
                {
                    if (mKillInkObjs.Contains(fixtureB.Body.UserFSBodyComponent.gameObject) == false)
                        mKillInkObjs.Add(fixtureB.Body.UserFSBodyComponent.gameObject);
                }
            }
            // Returning true lets Farseer keep the contact, so the ink still collides physically
            // this step.
            return true;
        }
    }
}
