/*
 * Applies a constant upward force to its own physics body on each physics step while flying is
 * switched on through PlayerFly. It stops pushing once upward speed reaches m_FlyUpMaxSpeed.
 */
using UnityEngine;
using Microsoft.Xna.Framework;

namespace Origin
{

    public class orPlayerFly : MonoBehaviour
    {
        public float m_FlyUpMaxSpeed = 1f;
        public float m_UpForce = 100;
        private bool mIsFly;
        private FarseerPhysics.Dynamics.Body mBody;
        private FVector2 mApplyForce = new FVector2();

        void Start()
        {
            FSBodyComponent fs_body = GetComponent<FSBodyComponent>();
            if (fs_body == null)
            {
                Debug.LogError("Error: orEEX_BodyFly.m_Body==null, name: " + transform.parent.name + "/" + name);
                return;
            }
            mBody = fs_body.PhysicsBody;
            // Read once here, so changing m_UpForce after Start does not change the push.
            mApplyForce.Y = m_UpForce;
        }

        void FixedUpdate()
        {
            if (mBody == null)
            { 
                return; 
            }
            if (mIsFly)
            {
                // Example: with a cap of 1, a body rising at 0.8 is pushed, and one rising at 1.2
                // is not.
                if (mBody.LinearVelocity.Y < m_FlyUpMaxSpeed) 
                {
                    mBody.ApplyForce(mApplyForce);
                }
            }
        }

        public void PlayerFly(bool isFly)
        {
            mIsFly = isFly;
        }
    }
}
