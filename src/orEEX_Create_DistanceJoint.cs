/*
 * Creates a new Farseer distance joint between the bodies of m_BodyA and m_BodyB in the shared
 * physics world each time Execute runs, passing FVector2.Zero for both anchor arguments. _Awake
 * only logs missing bodies, and Execute returns without action when either one is null. Each call
 * adds another joint; the created joint is not stored, so this component never removes it.
 */
using UnityEngine;


using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

using FarseerPhysics.Dynamics.Joints;

using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace Origin
{
    public class orEEX_Create_DistanceJoint : orConditionEventExecuter
    {
        public FSBodyComponent m_BodyA;
        public FSBodyComponent m_BodyB;
        public bool m_CollideConnected = false;
        /// <summary>
        /// Copied to joint.Frequency, the joint's mass-spring frequency in hertz, right after
        /// creation.
        /// </summary>
        public float m_Frequency = 60;

        protected override void _Awake()
        {
            if(m_BodyA == null)
            {
                Debug.LogError("Error: orEEX_Create_DistanceJoint.m_BodyA == null, name: " +
                       transform.parent.name + "/" + name);
            }

            if (m_BodyB == null)
            {
                Debug.LogError("Error: orEEX_Create_DistanceJoint.m_BodyB == null, name: " +
                       transform.parent.name + "/" + name);
            }
        }

        public override void Execute()
        {
            if(m_BodyA == null || m_BodyB == null)
            {
                return;
            }

            DistanceJoint joint = JointFactory.CreateDistanceJoint(FSWorldComponent.PhysicsWorld,
                m_BodyA.PhysicsBody,
                m_BodyB.PhysicsBody,
                FVector2.Zero,FVector2.Zero);

            // Settings are applied after the factory call, so they affect only the joint just
            // made.
            joint.CollideConnected = m_CollideConnected;
            joint.Frequency = m_Frequency;
        }
    }
}
