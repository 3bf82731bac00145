/*
 * Collects the contacts reported for its own body. Each frame it logs the normal impulses of both
 * manifold points for those still touching, then forgets the contacts that stopped touching. Start
 * logs an error on every run. It stops before subscribing if no other body is set or its own body
 * is missing; otherwise the collision handler fills the list that Update reads.
 */
using UnityEngine;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// Replaced by: orContact_RigidBody_Impulse.cs
    /// </summary>
    public class orContactImpulse : MonoBehaviour
    {
        public string m_Remark = "Base class";
        public FSBodyComponent m_OtherBody;
        public orConditionEventExecuter[] m_EnterEventExecuters;
        protected List<orConditionEventExecuter> mEnterEventExecuters = new List<orConditionEventExecuter>();
        private List<FarseerPhysics.Dynamics.Contacts.Contact> mLastContacts = new List<FarseerPhysics.Dynamics.Contacts.Contact>();
        private FarseerPhysics.Dynamics.Body mSelfBody;

        void Start()
        {
            Debug.LogError("Error: orContactImpulse. Don't use me, replace by orContact_RigidBody_Impulse");

            if (m_OtherBody == null)
            {
                Debug.LogError("Error: orContactSensor_Body2.m_OtherBody == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            mSelfBody = GetComponent<FSBodyComponent>().PhysicsBody;
            if (mSelfBody == null)
            {
                Debug.LogError("Error: orContactSensor_Body2.mSelfBody == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            mSelfBody.OnCollision += OnCollisionEvent;
        }

        void Update()
        {
            foreach (FarseerPhysics.Dynamics.Contacts.Contact c in mLastContacts)
            {
                if (c.IsTouching())
                {
                    FarseerPhysics.Common.FixedArray2<FarseerPhysics.Collision.ManifoldPoint> pt =  c.Manifold.Points;
                    Debug.LogError("Impulse_0: " + pt[0].NormalImpulse);
                    Debug.LogError("Impulse_1: " + pt[1].NormalImpulse);
                }
            }

            // Removing at i shifts the next contact into slot i, so i is stepped back to check it.
            // For example, with contacts A, B, C where A has stopped, B is tested next at index 0.
            for (int i = 0; i < mLastContacts.Count; i++)
            {
                if (!mLastContacts[i].IsTouching())
                {
                    mLastContacts.RemoveAt(i);
                    i--;
                }
            }
        }

        protected virtual bool OnCollisionEvent(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // The Contains check keeps one entry per contact even if it is reported again.
            // Returning true lets the collision proceed.
            if (!mLastContacts.Contains(contact))
            {
                mLastContacts.Add(contact);
            }

            return true;
        }
    }
}
