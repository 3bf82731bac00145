/*
 * Sets the mass of one Farseer body to m_MassDest when Execute runs. Start records the body's mass
 * in mMassOrigin. When m_MassDest is negative, Start replaces it with that recorded mass, so the
 * default of -1 makes Execute restore the starting mass. Execute wakes the body and calls
 * ResetMassData before writing the mass.
 */
using UnityEngine;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Mass")]
    public class orEventExecuter_Set_PhysicsBody_Mass : orConditionEventExecuter
    {
        public FSBodyComponent m_Body;
        float mMassOrigin;
        public float m_MassDest = -1;

        protected override void _Awake()
        {

        }
        void Start()
        {
            if (m_Body == null)
            {
                Debug.LogError("Error: orEventExecuter_Set_PhysicsBody_Mass.m_Body == null, name: " +
                   transform.parent.name + "/" + name);
                return;
            }

            mMassOrigin = m_Body.PhysicsBody.Mass;

            // Example: a body with mass 2 at Start and m_MassDest -1 gives m_MassDest 2; a value
            // of 0 or more is kept.
            if (m_MassDest < 0)
            {
                m_MassDest = mMassOrigin;
            }
        }

        public override void Execute()
        {
            // Unity's bool conversion treats a destroyed component as false as well as a null one.
            if (m_Body)
            {
                m_Body.PhysicsBody.Awake = true;
                // ResetMassData recomputes mass from the fixtures, and the explicit value written
                // next then overrides it.
                m_Body.PhysicsBody.ResetMassData();

                m_Body.PhysicsBody.Mass = m_MassDest;
            }

        }
    }
}
