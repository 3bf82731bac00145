/*
 * Measures its body's velocity from how far the body moved over each physics step, and exposes the
 * last value through GetVelocity.
 */
using UnityEngine;
using Microsoft.Xna.Framework;

namespace Origin
{
    [AddComponentMenu("O/FarseerExtern/Contact/Transform Velocity")]
    public class orTransform_Velocity : MonoBehaviour
    {
        private FarseerPhysics.Dynamics.Body mBody;
        private FVector2 mVelocity = FVector2.Zero;
        private FVector2 mBodyPrevPos = FVector2.Zero; //Important! if preData = Vector3.Zero,(0,0)
        void Start()
        {
            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            if (mBody == null)
            {
                Debug.LogError("Error: orPrevFrameVelocity.mBody==null, name: " + transform.parent.name + "/" + name);
                return;
            }
             // Seeding with the start position keeps the first sample from measuring the distance
             // from the origin.
             mBodyPrevPos = mBody.Position; 
        }

        void FixedUpdate()
        {
            if (mBody == null) return;
            mVelocity = mBody.Position - mBodyPrevPos;
            // Example: moving 0.05 units in a 0.02 s step gives 2.5 units per second.
            mVelocity /=Time.fixedDeltaTime;
             mBodyPrevPos = mBody.Position;
        }

        public FVector2 GetVelocity()
        {
            return mVelocity;
        }
 
    }
}
