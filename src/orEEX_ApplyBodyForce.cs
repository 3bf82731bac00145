/*
 * Applies a configurable set of Farseer forces, impulses and torques to one or more physics bodies
 * each time Execute runs. Start collects the Body behind m_Body and behind each non-null entry of
 * m_Bodies into mBodies. It also converts the Unity Vector2 settings into FVector2 copies. Execute
 * then walks that list once for each enabled effect. The conversion happens only in Start, so
 * later changes to m_Force, m_ForcePoint, m_Impulse or m_ImpulsePoint are not picked up.
 * m_ImpulseVolume, m_Torque and m_AngularImpulse are read fresh on every Execute.
 */
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Body Apply Force")]
    public class orEEX_ApplyBodyForce : orConditionEventExecuter
    {
        //----------------------------------------
        public enum ValueConfigType
        {
            /// <summary>
            /// Scales the configured m_Impulse vector by m_ImpulseVolume.
            /// </summary>
            Use_Impulse,
            /// <summary>
            /// Ignores m_Impulse and uses the right axis of each body's owning transform as the
            /// direction, scaled by m_ImpulseVolume.
            /// </summary>
            Use_ImpulseVolume_With_ObjRight,
        };
        //----------------------------------------

        public FSBodyComponent m_Body;
        /// <summary>
        /// Combined with m_Body; either one alone is enough to give Execute something to act on.
        /// </summary>
        public FSBodyComponent[] m_Bodies;

        public bool m_IsApplyForce = false;
        public Vector2 m_Force = Vector2.zero;
        public Vector2 m_ForcePoint = Vector2.zero;
        public string m________________________ = string.Empty;

        public bool m_IsApplyLinearImpulse = false;
        public ValueConfigType m_ImpulseValueType = ValueConfigType.Use_Impulse;
        public Vector2 m_Impulse = Vector2.zero;
        /// <summary>
        /// Multiplier for the linear impulse when it is not applied at a world point. For example,
        /// m_Impulse (2,0) with a volume of 3 gives (6,0). The world-point branch does not use it.
        /// </summary>
        public float m_ImpulseVolume = 1;
        public string m_________________________ = string.Empty;
        public bool m_IsApplyLinearImpulseAtAWorldPoint = false;
        /// <summary>
        /// Read only when both m_IsApplyLinearImpulse and m_IsApplyLinearImpulseAtAWorldPoint are
        /// true.
        /// </summary>
        public Vector2 m_ImpulsePoint = Vector2.zero;
        public string m__________________________ = string.Empty;

        public bool m_IsApplyTorque = false;
        public float m_Torque = 0;
        public bool m_IsApplyAngularImpulse = false;
        public float m_AngularImpulse = 0;

        /// <summary>
        /// Chooses between ApplyForce(mForce) and ApplyForce(mForce, mForcePoint), and is only
        /// consulted when m_IsApplyForce is true.
        /// </summary>
        public bool m_IsApplyForceAtAWroldPoint = false;


        /// <summary>
        /// Resolved Farseer bodies, filled in Start. The list stays empty if Start returns early,
        /// and Execute then changes nothing.
        /// </summary>
        List<Body> mBodies = new List<Body>();

        //---------------------------------
        Microsoft.Xna.Framework.FVector2 mForce;
        Microsoft.Xna.Framework.FVector2 mForcePoint;
        Microsoft.Xna.Framework.FVector2 mImpulse;
        Microsoft.Xna.Framework.FVector2 mImpulsePoint;
        //---------------------------------

        protected override void _Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            // Only the case where both are null stops here; a null m_Bodies adds no bodies.
            if (m_Body == null && m_Bodies == null)
            {
                Debug.LogError("Error: orEEX_ApplyBodyForce. no bodies, name: " +
                    transform.parent.name + "/" + name);
                return;
            }



            for (int i = 0; m_Bodies != null && i < m_Bodies.Length; ++i)
            {
                // A null slot is logged and skipped, so one missing reference does not stop the
                // remaining bodies from being added.
                if (m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orEEX_ApplyBodyForce.m_Bodies[" + i +
                        "] == null, name: " +
                        transform.parent.name + "/" + name);
                    continue;
                }

                mBodies.Add(m_Bodies[i].PhysicsBody);
            }

            if (m_Body != null)
            {
                // m_Body is appended after the array entries. If the same component is also in
                // m_Bodies, its body is listed twice and receives every effect twice.
                mBodies.Add(m_Body.PhysicsBody);
            }

            mForce = new Microsoft.Xna.Framework.FVector2(m_Force.x, m_Force.y);
            mForcePoint = new Microsoft.Xna.Framework.FVector2(m_ForcePoint.x, m_ForcePoint.y);
            mImpulse = new Microsoft.Xna.Framework.FVector2(m_Impulse.x, m_Impulse.y);
            mImpulsePoint = new Microsoft.Xna.Framework.FVector2(m_ImpulsePoint.x, m_ImpulsePoint.y);
        }

        public override void Execute()
        {
            // Each of the four effect flags is checked on its own, so several can fire in one
            // Execute, in the order force, linear impulse, torque, angular impulse.
            if (m_IsApplyForce == true)
            {
                if (m_IsApplyForceAtAWroldPoint == false)
                {
                    foreach (Body body in mBodies)
                    {
                        body.ApplyForce(mForce);
                    }
                }
                else
                {
                    foreach (Body body in mBodies)
                    {
                        body.ApplyForce(mForce, mForcePoint);
                    }
                }

            }

            if (m_IsApplyLinearImpulse == true)
            {
                if (m_IsApplyLinearImpulseAtAWorldPoint == false)
                {
                    if (m_ImpulseValueType == ValueConfigType.Use_Impulse)
                    {
                        foreach (Body body in mBodies)
                        {
                            // Example: mImpulse (0,5) with m_ImpulseVolume 2 applies (0,10) to
                            // each body.
                            body.ApplyLinearImpulse(mImpulse * m_ImpulseVolume);
                        }
                    }
                    else
                    {
                        foreach (Body body in mBodies)
                        {
                            // The vector is normalized in 3D before z is dropped, so a tilted
                            // transform gives a shorter 2D direction. For example, a right axis of
                            // (0.6,0,0.8) yields (0.6,0).
                            Vector3 v = body.UserFSBodyComponent.transform.right;
                            v.Normalize();
                            body.ApplyLinearImpulse(new Microsoft.Xna.Framework.FVector2(v.x, v.y) * m_ImpulseVolume);
                        }
                    }
                }
                else
                {
                    foreach (Body body in mBodies)
                    {
                        // The world-point impulse uses mImpulse unscaled; neither
                        // m_ImpulseValueType nor m_ImpulseVolume applies here.
                        body.ApplyLinearImpulse(mImpulse, mImpulsePoint);
                    }
                }

            }

            if (m_IsApplyTorque == true)
            {
                foreach (Body body in mBodies)
                {
                    // Torque uses the live m_Torque value, with the same amount applied to each
                    // body.
                    body.ApplyTorque(m_Torque);
                }
            }

            if (m_IsApplyAngularImpulse == true)
            {
                foreach (Body body in mBodies)
                {
                    body.ApplyAngularImpulse(m_AngularImpulse);
                }
            }

        }
    }
}
