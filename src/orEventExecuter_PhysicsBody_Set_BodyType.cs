/*
 * Changes the Farseer body type of m_Body and of each non-null entry in m_Bodies to m_BodyType
 * when Execute runs. It keeps the FSBodyComponent.Type field in step with the physics body. Each
 * changed body is woken and has its linear and angular velocity cleared, so it starts from rest
 * under the new type. _Awake only logs when there is neither a single body nor any array entry.
 */
#region Using declarations

using UnityEngine;
using FarseerPhysics.Dynamics;

#endregion

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Type")]
    public class orEventExecuter_PhysicsBody_Set_BodyType : orConditionEventExecuter
    {
        public FSBodyComponent m_Body;
        public FSBodyComponent[] m_Bodies;

        public BodyType m_BodyType = BodyType.Dynamic;

        protected override void _Awake()
        {
            if (m_Body == null && m_Bodies.Length <= 0)
            {
                Debug.LogError("Error: orEventExecuter_PhysicsBody_Set_BodyType.m_Body== null or m_Bodies.count<=0 , name: " +
                    transform.parent.name + "/" + name);
            }
        }

        public override void Execute()
        {
            if (m_Body != null)
            {
                // Both the component's Type and the physics BodyType are written so the two stay
                // in agreement.
                m_Body.Type = m_BodyType;
                m_Body.PhysicsBody.BodyType = m_BodyType;
                // Waking and zeroing the velocity means that, for example, a moving dynamic body
                // switched to kinematic stays still instead of carrying on at its old velocity.
                m_Body.PhysicsBody.Awake = true;

                m_Body.PhysicsBody.LinearVelocity = Microsoft.Xna.Framework.FVector2.Zero;
                m_Body.PhysicsBody.AngularVelocity = 0;
                 
            }

            // Runs after m_Body, so a body listed in both places is converted twice with the same
            // result.
            foreach (FSBodyComponent body in m_Bodies)
            {
                if (body != null)
                {
                    body.Type = m_BodyType;
                    body.PhysicsBody.BodyType = m_BodyType;
                    body.PhysicsBody.Awake = true;

                    body.PhysicsBody.LinearVelocity = Microsoft.Xna.Framework.FVector2.Zero;
                    body.PhysicsBody.AngularVelocity = 0;
                }
            }
        }
    }
}
