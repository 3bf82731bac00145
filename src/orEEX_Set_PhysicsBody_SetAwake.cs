/*
 * Sets the Farseer Awake flag of each listed body to m_IsAwake when Execute runs, waking sleeping
 * bodies or putting awake ones to sleep. _Awake logs each null slot.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Awake")]
    public class orEEX_Set_PhysicsBody_SetAwake : orConditionEventExecuter
    {
        public FSBodyComponent[] m_Bodies;

        public bool m_IsAwake = true;
      
        protected override void _Awake()
        {
            for (int i = 0; i < m_Bodies.Length; ++i)
            {
                if (m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orEventExecuter_Set_PhysicsBody_Velocity.m_Body == null, name: " +
                        transform.parent.name + "/" + name);
                }
            }
        }
        public override void Execute()
        {
            for (int i = 0; i < m_Bodies.Length; ++i)
            {
                // Execute expects every slot to be filled, because entries are dereferenced
                // without a null test, unlike in _Awake.
                m_Bodies[i].PhysicsBody.Awake = m_IsAwake;
            }
        }
    }
}
