/*
 * Writes selected Farseer body properties to a list of bodies when Execute runs: bullet, sensor,
 * fixed rotation, rotation, sleeping allowed and gravity scale. Each value has a boolean gate,
 * m_V0 to m_V4 or m_GravityScale_, and is written only when its gate is true. _Awake resolves each
 * FSBodyComponent to its Body once and stores it in mBodies at the same index. It leaves null
 * where the component or its body is missing, so Execute can skip those slots.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Attributes")]
    public class orEEX_Set_PhysicsBody_Attributes : orConditionEventExecuter
    {
        public FSBodyComponent[] m_Bodies;

        public bool m_V0 = false;
        public bool m_V0_IsBullet = false;
        public bool m_V1 = false;
        public bool m_V1_IsSensor = false;
        public bool m_V2 = false;
        public bool m_V2_IsFixedRotation = false;
        public bool m_V3 = false;
        public float m_V3_Rotation = 0;

        public bool m_V4 = false;
        public bool m_V4_IsSleepingAllowed = false;

        public bool m_GravityScale_ = false;
        public float m_GravityScale = 1;


        /// <summary>
        /// Parallel to m_Bodies: mBodies[i] holds m_Bodies[i].PhysicsBody as it was when _Awake
        /// ran, or null.
        /// </summary>
        private Body[] mBodies;

        protected override void _Awake()
        {
            // Sized from m_Bodies.Length so the indices line up, even for null entries.
            mBodies = new Body[m_Bodies.Length];

            for(int i=0;i<m_Bodies.Length;++i)
            {
            
                if(m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orEEX_Set_PhysicsBody_Attributes.m_Body["+i+"] == null, name: " +
                           transform.parent.name + "/" + name);
                    continue;
                }

                mBodies[i] = m_Bodies[i].PhysicsBody;

                // A component whose PhysicsBody is missing is logged too. Its slot stays null, and
                // Execute skips it.
                if(mBodies[i] == null)
                {
                    Debug.LogError("Error: orEEX_Set_PhysicsBody_Attributes.mBody[" + i + "] == null, name: " +
                        transform.parent.name + "/" + name);
                }
            }
         
        }
        public override void Execute()
        {
            for (int i = 0; i < mBodies.Length; ++i)
            {
                if (mBodies[i] == null) continue;

                if (m_V0 == true)
                {
                    mBodies[i].IsBullet = m_V0_IsBullet;
                }

                if (m_V1 == true)
                {
                    mBodies[i].IsSensor = m_V1_IsSensor;
                }

                if (m_V2 == true)
                {
                    mBodies[i].FixedRotation = m_V2_IsFixedRotation;
                }

                if (m_V3 == true)
                {
                    // m_V3_Rotation is written straight to Body.Rotation, which Farseer keeps in
                    // radians, not degrees.
                    mBodies[i].Rotation = m_V3_Rotation;
                }

                if (m_V4 == true)
                {
                    mBodies[i].SleepingAllowed = m_V4_IsSleepingAllowed;

                    // When sleeping is disallowed the body is also woken. This reads PhysicsBody
                    // again from the component rather than using the cached mBodies[i].
                    if(m_V4_IsSleepingAllowed == false)
                    {
                        m_Bodies[i].PhysicsBody.Awake = true;
                    }
                }

                if (m_GravityScale_ == true)
                {
                    // Gravity scale multiplies world gravity for this body only. For example, 0
                    // makes it ignore gravity, and 2 doubles it.
                    mBodies[i].GravityScale = m_GravityScale;
                }
            }
        }
    }
}
