/*
 * Pushes the listed bodies with a fixed force while they touch its own body, and can cap their
 * spin. The collision handler records contacts whose other fixture belongs to one of the listed
 * bodies. FixedUpdate applies the force at the first world contact point of each touching contact,
 * clamps angular speed if enabled, and then drops contacts that stopped touching. Force is added
 * once per contact, so more touching fixtures mean more force.
 */
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Origin
{
    [AddComponentMenu("O/FarseerExtern/Sensor/Apply Force To Body ")]
    public class orContactSensor_ApplyForceToBody : MonoBehaviour
    {
        public FSBodyComponent[] m_Bodies;
        public UnityEngine.Vector2 m_Force;
        public bool m_AngularVelocityLock_MAX;
        /// <summary>
        /// Cap on the absolute angular velocity, used only when m_AngularVelocityLock_MAX is set.
        /// </summary>
        public float m_AngularVelocityLock_MAX_V = 1;
        private Body mBody;
        private FVector2 mContactNormal;
        private FarseerPhysics.Common.FixedArray2<FVector2> mContactPoints;
        private FVector2 mApplyForce = new FVector2();
        private List<FarseerPhysics.Dynamics.Contacts.Contact> mLastContacts = new List<FarseerPhysics.Dynamics.Contacts.Contact>();
        /// <summary>
        /// Physics bodies of the non-null m_Bodies entries, filled once in Start.
        /// </summary>
        private List<Body> mApplyBodies = new List<Body>();

        void Start()
        {
            Debug.LogWarning("Be careful to use it! : the more points the more forces be apply, name:  " + (transform.parent != null ? transform.parent.name : "") + "/" + name);

            for (int i = 0; i < m_Bodies.Length; i++)
            {
                if (m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_ApplyForceToBody.m_Bodies[" + i + "] == null, name:  " + transform.parent.name + "/" + name); 
                }
                else
                {
                    mApplyBodies.Add(m_Bodies[i].PhysicsBody);
                }
            }

            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += OnCollisionEvent;
        }

        void FixedUpdate()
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

                        // Inside FixedUpdate, Unity's deltaTime returns the fixed step. So m_Force
                        // (5, 0) with a 0.02 s step applies (0.1, 0) per contact each step.
                        mApplyForce.X = m_Force.x * Time.deltaTime;
                        mApplyForce.Y = m_Force.y * Time.deltaTime;

                        applyBody.ApplyForce(mApplyForce, applyPoint1);

                        if (m_AngularVelocityLock_MAX)
                        {
                            // Keeps the sign and limits the size: with a cap of 1, an angular
                            // velocity of -3 becomes -1, and 0.5 is left alone.
                            if (Mathf.Abs(applyBody.AngularVelocity) > m_AngularVelocityLock_MAX_V)
                            {
                                applyBody.AngularVelocity = m_AngularVelocityLock_MAX_V * (applyBody.AngularVelocity / Mathf.Abs(applyBody.AngularVelocity));
                            }
                        }

                    }
                }

                // Pruning runs after the forces are applied, with i stepped back after each
                // RemoveAt so the shifted contact is checked too.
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
            for (int i = 0; i < mApplyBodies.Count; i++)
            {
                // The other side is taken as fixtureB. Contains keeps one entry per contact even
                // when it is reported again.
                if (fixtureB.Body == mApplyBodies[i] && !mLastContacts.Contains(contact))
                {
                    mLastContacts.Add(contact);
                }
            }

            return true;
        }

    }
}
