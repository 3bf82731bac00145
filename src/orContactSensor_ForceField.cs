/*
 * Pushes or pulls bodies that touch its own Farseer body, limited to fixtures whose collision
 * categories equal one of the listed FSCollisionGroup values. Start needs a SphereCollider to
 * derive the field radius and then subscribes to OnCollision. The handler keeps at most one
 * contact per touching fixture. FixedUpdate applies a force to the other body of each contact
 * still touching and then drops the contacts that stopped. The force is either a fixed vector or a
 * vector along the line between both body positions, optionally scaled by distance over radius.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common;
using FarseerPhysics.Common.PolygonManipulation;


namespace  Origin
{
    [AddComponentMenu("O/FarseerExtern/Sensor/Force Field by FSCollisionGroup(apply force one body once ) ")]
    public class orContactSensor_ForceField : MonoBehaviour
    {
        /// <summary>
        /// FixedForce ignores positions. AttractiveForce points from the touched body toward this
        /// body, and RepulsiveForce points away from it.
        /// </summary>
        public enum Mode
        {
            FixedForce,

            AttractiveForce,
            RepulsiveForce,
        }

        public Mode                 m_Mode;
        public FSCollisionGroup[]	m_BodyCGS;

        public Vector2 m_FixedForce;

        public string m______________ = "attractive or repusive force";
        /// <summary>
        /// Magnitude per second for the attractive and repulsive modes; it is scaled by the step
        /// before it is applied.
        /// </summary>
        public float   m_AttractiveRepulsiveForce;
        public bool    m_IsAttenuation;//衰减

        private FarseerPhysics.Dynamics.Body mBody;
        private FVector2 mApplyForce;
        private List<Contact> mLastContacts = new List<Contact>();

        private FVector2 mContactNormal;
        private FixedArray2<FVector2> mContactPoints;
        private float mRadius;
        /// <summary>
        /// Set only when Start completes; until then FixedUpdate does nothing and no handler is
        /// subscribed.
        /// </summary>
        private bool mIsInited;

        // Use this for initialization
        void Start()
        {
            SphereCollider sphereCollider = GetComponent<SphereCollider>();
            if (sphereCollider == null)
            {
                Debug.LogError("Error: orContactSensor_ForceField. is not SphereCollider == null, name:  " + transform.parent.name + "/" + name);
                return;	
            }
            // Worked case: radius 0.5 with lossyScale (2, 3) gives 0.5 * 3 = 1.5; the z scale is
            // ignored.
            mRadius = sphereCollider.radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y);
            if (mRadius <= 0.0f)
            {
                Debug.LogError("Error: orContactSensor_ForceField.mRadius <= 0.0f, name:  " + transform.parent.name + "/" + name);
                return;
            }

            for (int i = 0; i < m_BodyCGS.Length; i++)
            {
                if (m_BodyCGS[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_ForceField.m_BodyCGS[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                }
            }

            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += OnCollisionEvent;

            mIsInited = true;
        }

        void FixedUpdate()
        {
            if (!mIsInited)
            {
                return;
            }
   
            if (mLastContacts.Count > 0)
            {
                Body body;
                FVector2 worldPoint;

                for (int i = 0; i < mLastContacts.Count; i++)
                {

                    if (mLastContacts[i].IsTouching())
                    {
                        mLastContacts[i].GetWorldManifold(out mContactNormal, out mContactPoints);


                        // The pushed body is the side that is not this sensor. The contact point
                        // is the manifold's first, which every touching manifold holds.
                        if (mBody == mLastContacts[i].FixtureA.Body)
                        {
                            body = mLastContacts[i].FixtureB.Body;
                            worldPoint = mContactPoints[0];
                        }
                        else 
                        {
                            body = mLastContacts[i].FixtureA.Body;
                            worldPoint = mContactPoints[0];
                        }

                        if (m_Mode == Mode.FixedForce)
                        {
                            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step,
                            // so m_FixedForce (0, 10) with a 0.02 step gives (0, 0.2).
                            mApplyForce.X = m_FixedForce.x * Time.deltaTime;
                            mApplyForce.Y = m_FixedForce.y * Time.deltaTime;
                        }
                        else 
                        {
                            if (m_Mode == Mode.AttractiveForce)
                            {
                                mApplyForce = mBody.Position - body.Position;
                            }
                            else//m_Mode == Mode.RepulsiveForce 
                            {
                                mApplyForce = body.Position - mBody.Position;
                            }

                            float strength = m_AttractiveRepulsiveForce;
                            if (m_IsAttenuation)
                            {
                                // Worked case: radius 1.5 and bodies 0.75 apart halve the
                                // strength. The factor grows with distance and reaches 1 at the
                                // radius.
                                strength *= FVector2.Distance(mBody.Position, body.Position) / mRadius;//衰减
                            }

                            // Normalizing keeps only the direction, so the magnitude comes from
                            // strength times the step.
                            mApplyForce.Normalize();
                            mApplyForce.X = mApplyForce.X * strength * Time.deltaTime;
                            mApplyForce.Y = mApplyForce.Y * strength * Time.deltaTime;
                        }

                        // The force acts at the contact point, so a point off the body's centre
                        // also turns it.
                        body.ApplyForce(mApplyForce, worldPoint);
                    }
                }

                // Pruning runs after the forces, and a contact that stopped touching simply gets
                // no force this step.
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

        private bool OnCollisionEvent(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < m_BodyCGS.Length; i++)
            {
                if (m_BodyCGS[i] != null && fixtureB.CollisionCategories == m_BodyCGS[i].BelongsTo) 
                {
                    if (!mLastContacts.Contains(contact)) 
                    {
                        bool notExist = true;

                        // A new contact is skipped when a held one already involves the same
                        // fixture, so each fixture is pushed through one contact at a time. A body
                        // with several matching fixtures can still receive several forces.
                        foreach (Contact tContact in mLastContacts) 
                        {
                            if (tContact.FixtureA == fixtureB || tContact.FixtureB == fixtureB)
                            {
                                notExist = false;
                                break;
                            }
                        }

                        if (notExist)
                        {
                            mLastContacts.Add(contact);
                        }
                    }
                    break;
                }
            }

            return true;
        }
	}
}
