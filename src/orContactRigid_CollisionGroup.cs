/*
 * Watches collisions of its own body with listed bodies, or with fixtures of one collision group,
 * and runs configured event executers on every frame while each such contact touches. When an
 * impulse threshold is set, the first manifold point's normal impulse chooses between a
 * less-or-equal set and a greater set of executers and boolean variables. Start resolves the
 * group's category, the body list and the executer lists, then subscribes to the body's collision
 * event. The handler only records contacts; Update does all the work and then drops contacts that
 * stopped touching. Start also logs an error on every run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// Replaced by: orContact_RigidBody_Impulse.cs
    /// </summary>
    public class orContactRigid_CollisionGroup : MonoBehaviour 
    {
        public FSCollisionGroup m_CollisionGroup;
        public FSBodyComponent[] m_Bodies;
        public orConditionEventExecuter[] m_ContactEventExecuter;
        public orConditionEventExecuter[] m_LessEqualImpulseEExecuter;
        public orConditionEventExecuter[] m_GreatImpulseEExecuter;
        public orConditionEvent_Var[] m_LessEqualImpluseVars;
        public orConditionEvent_Var[] m_GreatImpluseVars;
        /// <summary>
        /// A negative value means no impulse test, so only the contact executers run. With 0 or
        /// more, an impulse at or below this value takes the less-equal branch.
        /// </summary>
        public float m_ImpulseThreshold = -1;
        /// <summary>
        /// Written to every m_LessEqualImpluseVars entry when the less-equal branch runs;
        /// m_GreatImpluseVarValue does the same for the greater branch.
        /// </summary>
        public bool m_LessEqualImpluseVarValue = true;
        public bool m_GreatImpluseVarValue = true;

        private FarseerPhysics.Dynamics.Category mCollisionGroupBelongsTo;
        private List<orConditionEventExecuter> mContactEE = new List<orConditionEventExecuter>();
        private List<orConditionEventExecuter> mLessEqualImpluseEE = new List<orConditionEventExecuter>();
        private List<orConditionEventExecuter> mGreatImpluseEE = new List<orConditionEventExecuter>();
        /// <summary>
        /// Physics bodies of m_Bodies, skipping null entries, in array order.
        /// </summary>
        private List<FarseerPhysics.Dynamics.Body> mCollisionBodies = new List<FarseerPhysics.Dynamics.Body>();
        /// <summary>
        /// Contacts that matched a body or the group. Each is kept once and is removed in Update
        /// after it stops touching.
        /// </summary>
        private List<FarseerPhysics.Dynamics.Contacts.Contact> mContacts = new List<FarseerPhysics.Dynamics.Contacts.Contact>();
        private FarseerPhysics.Dynamics.Body mBody;

        void Start()
        {
            Debug.LogError("Error: orContactRigid_CollisionGroup. Don't use me, replace by orContact_RigidBody_Impulse, name: " + (transform.parent != null ? transform.parent.name : "") + "/" + name);

            if (m_CollisionGroup != null)
            {        
                // Without a group this keeps the enum default and is never compared, because the
                // handler checks m_CollisionGroup first.
                mCollisionGroupBelongsTo = m_CollisionGroup.BelongsTo;
            }

            for (int i = 0; i < m_Bodies.Length; i++)
            {
                if (m_Bodies[i] != null)
                {
                    mCollisionBodies.Add(m_Bodies[i].PhysicsBody);
                }
                else
                {
                    Debug.LogError("Error: orContactRigid_CollisionGroup.m_Bodies[" + i + "]==null, name: " + transform.parent.name + "/" + name);
                }
            }

            // Expects an FSBodyComponent on the same object. Because the subscription happens
            // here, no contact is recorded before Start.
            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += OnCollisionEvent;

            foreach (orConditionEventExecuter e in m_ContactEventExecuter)
            {
                if (e == null)
                {
                    Debug.LogWarning("Warring: orContactRigid_CollisionGroup.m_ContactEventExecuter[] item == null, name: " + name);
                }
                else
                {
                    // Each listed executer stands for all executers on its GameObject. Contains
                    // stops a component that is listed twice, or reached through two entries, from
                    // running twice per contact.
                    orConditionEventExecuter[] subExecuters = e.GetComponents<orConditionEventExecuter>();
                    if (subExecuters != null)
                    {
                        foreach (orConditionEventExecuter s in subExecuters)
                        {
                            if (s != null && !mContactEE.Contains(s))
                            {
                                mContactEE.Add(s);
                            }
                        }
                    }

                }
            }

            foreach (orConditionEventExecuter e in m_LessEqualImpulseEExecuter)
            {
                if (e == null)
                {
                    Debug.LogWarning("Warring: orContactRigid_CollisionGroup.m_LessEqualImpulseEExecuter[] item == null, name: " + name);
                }
                else
                {
                    // Same expansion as for the contact executers, here for the less-or-equal
                    // branch.
                    orConditionEventExecuter[] subExecuters = e.GetComponents<orConditionEventExecuter>();
                    if (subExecuters != null)
                    {
                        foreach (orConditionEventExecuter s in subExecuters)
                        {
                            if (s != null && !mLessEqualImpluseEE.Contains(s))
                            {
                                mLessEqualImpluseEE.Add(s);
                            }
                        }
                    }

                }
            }

            foreach (orConditionEventExecuter e in m_GreatImpulseEExecuter)
            {
                if (e == null)
                {
                    Debug.LogWarning("Warring: orContactRigid_CollisionGroup.m_GreatImpulseEExecuter[] item == null, name: " + name);
                }
                else
                {
                    // Same expansion, for the greater branch.
                    orConditionEventExecuter[] subExecuters = e.GetComponents<orConditionEventExecuter>();
                    if (subExecuters != null)
                    {
                        foreach (orConditionEventExecuter s in subExecuters)
                        {
                            if (s != null && !mGreatImpluseEE.Contains(s))
                            {
                                mGreatImpluseEE.Add(s);
                            }
                        }
                    }
                }
            }

            // Null vars are only reported here; the SetBool loops in Update skip them.
            for (int i = 0; i < m_LessEqualImpluseVars.Length; i++)
            {
                if (m_LessEqualImpluseVars[i] == null)
                {
                    Debug.LogError("Error: orContactRigid_CollisionGroup.m_LessEqualImpluseVars[" + i + "]==null, name: " + transform.parent.name + "/" + name);
                }
            }

            for (int i = 0; i < m_GreatImpluseVars.Length; i++)
            {
                if (m_GreatImpluseVars[i] == null)
                {
                    Debug.LogError("Error: orContactRigid_CollisionGroup.m_GreatImpluseVars[" + i + "]==null, name: " + transform.parent.name + "/" + name);
                }
            }
        }

        void Update()
        {
            // Each touching contact fires the executers separately, so two touching contacts run
            // every contact executer twice in one frame.
            if (mContacts.Count > 0)
            {
                foreach (FarseerPhysics.Dynamics.Contacts.Contact c in mContacts)
                {
                    if (!c.IsTouching())
                    {
                        continue;
                    }

                    foreach (orConditionEventExecuter e in mContactEE)
                    {
                        if (e != null)
                        {
                            e.Execute();
                        }
                    }

                    // Only point 0's impulse is read, however many points the manifold holds.
                    if (m_ImpulseThreshold >= 0)
                    {
                        FarseerPhysics.Common.FixedArray2<FarseerPhysics.Collision.ManifoldPoint> pt = c.Manifold.Points;
                        float imp = pt[0].NormalImpulse;

                        // Example: with a threshold of 2, an impulse of 1.5 or exactly 2 takes
                        // this branch, and 2.5 takes the greater one. This repeats every frame
                        // while the contact touches.
                        if (imp <= m_ImpulseThreshold)
                        {

                            foreach (orConditionEventExecuter e in mLessEqualImpluseEE)
                            {
                                if (e != null)
                                {
                                    e.Execute();
                                }
                            }

                            // These vars are only set here; nothing in this class sets them back
                            // when the contact ends.
                            for (int ii = 0; ii < m_LessEqualImpluseVars.Length; ii++)
                            {
                                if (m_LessEqualImpluseVars[ii] != null)
                                {
                                    m_LessEqualImpluseVars[ii].SetBool(m_LessEqualImpluseVarValue);
                                }
                            }
                        }
                        else
                        {
                            foreach (orConditionEventExecuter e in mGreatImpluseEE)
                            {
                                if (e != null)
                                {
                                    e.Execute();
                                }
                            }

                            for (int ii = 0; ii < m_GreatImpluseVars.Length; ii++)
                            {
                                if (m_GreatImpluseVars[ii] != null)
                                {
                                    m_GreatImpluseVars[ii].SetBool(m_GreatImpluseVarValue);
                                }
                            }
                        }
                    }

                }

                // Pruning comes after the firing loop because foreach forbids removing from the
                // list it walks. Stepping i back re-checks the element that shifted into slot i.
                for (int i = 0; i < mContacts.Count; i++)
                {
                    if (!mContacts[i].IsTouching())
                    {
                        mContacts.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Records a contact once if the other fixture's body is in the list, or if the other
        /// fixture's categories exactly equal the group's. Both tests can match, and Contains
        /// prevents a second entry. fixtureB is treated as the other side. Returns true so the
        /// collision proceeds.
        /// </summary>
        bool OnCollisionEvent(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {  
            for (int i = 0; i < mCollisionBodies.Count; i++)
            {
                if (fixtureB.Body == mCollisionBodies[i] && !mContacts.Contains(contact))
                {
                    mContacts.Add(contact);
                }
            }

            if (m_CollisionGroup != null)
            {
                if (fixtureB.CollisionCategories == mCollisionGroupBelongsTo && !mContacts.Contains(contact))
                {
                    mContacts.Add(contact);
                }
            }

            return true;
        }

    }
}
