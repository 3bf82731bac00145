/*
 * Pushes, with a fixed force, every body that touches its own body through a fixture whose
 * categories equal one of the listed collision groups. The collision handler only records matching
 * contacts. Update walks them each frame, applies the force at the first world contact point of
 * each touching one, and then drops those no longer touching. Force is added per contact, so a
 * body touching through two fixtures is pushed twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Origin
{
    [AddComponentMenu("O/FarseerExtern/Sensor/Apply Force by FSCollisionGroup(apply force at every collided fixture) ")]
    public class orContactSensor_ApplyForce : MonoBehaviour
    {
        public FSCollisionGroup[] m_BodyCGS;
        public UnityEngine.Vector2 m_Force;
        private FarseerPhysics.Dynamics.Body mBody;
        private FVector2 mContactNormal;
        private FarseerPhysics.Common.FixedArray2<FVector2> mContactPoints;
        /// <summary>
        /// Reused buffer for the scaled force; it is overwritten before each ApplyForce call.
        /// </summary>
        private FVector2 mApplyForce = new FVector2();
        private List<FarseerPhysics.Dynamics.Contacts.Contact> mLastContacts = new List<FarseerPhysics.Dynamics.Contacts.Contact>();

        void Start()
        {
            Debug.LogError("Be careful to use it! : the more points the more forces be apply");

            for (int i = 0; i < m_BodyCGS.Length; i++)
            {
                if (m_BodyCGS[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_ApplyForce.m_BodyCGS[" + i + "] == null, name:  " + transform.parent.name + "/" + name); 
                }
            }

            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += OnCollisionEvent;
        }

        void Update()
        {
            if (mLastContacts.Count > 0)
            {
                for (int i = 0; i < mLastContacts.Count; i++)
                {
                    if (mLastContacts[i].IsTouching())
                    {
                        mLastContacts[i].GetWorldManifold(out mContactNormal, out mContactPoints);

                        Body applyBody;
                        FVector2 applyPoint1;
                        // The other body is picked by which fixture is not ours. The point is the
                        // manifold's first, which every touching manifold holds.
                        if (mBody == mLastContacts[i].FixtureA.Body)
                        {
                            applyBody = mLastContacts[i].FixtureB.Body;
                            applyPoint1 = mContactPoints[0];
                        }
                        else
                        {
                            applyBody = mLastContacts[i].FixtureA.Body;
                            applyPoint1 = mContactPoints[0];
                        }

                        // Scaled by the frame's deltaTime because this runs in Update. For
                        // example, m_Force (0, 10) at 0.02 s gives (0, 0.2) per contact per frame,
                        // so the total depends on frame rate.
                        mApplyForce.X = m_Force.x * Time.deltaTime;
                        mApplyForce.Y = m_Force.y * Time.deltaTime;

                        // The force acts at the contact point, so a point off the body's centre
                        // also turns the body.
                        applyBody.ApplyForce(mApplyForce, applyPoint1);

                    }
                }

                // Stepping i back after RemoveAt re-checks the contact that slid into slot i.
                for (int i = 0; i < mLastContacts.Count; i++)
                {
                    if (!mLastContacts[i].IsTouching())
                    {
                        mLastContacts.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        bool OnCollisionEvent(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            for (int i = 0; i < m_BodyCGS.Length; i++)
            {
                // The category match is exact equality, and fixtureB is taken as the other side. A
                // null group entry is skipped here, after the error logged in Start.
                if (m_BodyCGS[i] != null && fixtureB.CollisionCategories == m_BodyCGS[i].BelongsTo && !mLastContacts.Contains(contact))
                {
                    mLastContacts.Add(contact);
                }
            }

            return true;
        }

    }
}
