/*
 * Sets three values for each listed body when Execute runs: the GameObject's active state, the
 * Farseer body's Enabled flag and its Awake flag. _Awake logs null slots. It also logs the
 * combination where the GameObject is deactivated while the body stays enabled. Execute skips null
 * slots and applies all three values to each remaining body.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Body Active ")]
    public class orEEX_PhysicsBody_Active : orConditionEventExecuter
    {
       
        public FSBodyComponent[] m_Bodies;
        public bool m_IsGameObjActive = true;
        public bool m_Enable = true;
        public bool m_IsAwake = true;

        protected override void _Awake()
        {
            for (int i = 0; i < m_Bodies.Length; ++i)
            {
                if (m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orEEX_PhysicsBody_Active.m_Bodys[" + i + "] == null, name: " +
                        transform.parent.name + "/" + name);
                }
            }
            // This combination is only logged; Execute still applies it as configured.
            if (m_IsGameObjActive == false && m_Enable == true)
            {
                Debug.LogError("Error: orEEX_PhysicsBody_Active. Error configration (m_IsGameObjActive = true && m_Enable = false), name: " +
                    transform.parent.name + "/" + name);
            }
        }
        public override void Execute()
        {
            for (int i = 0; i < m_Bodies.Length; ++i)
            {
                if (m_Bodies[i] == null) continue;
                // The GameObject is switched before the physics flags are written. All three
                // values are applied on every call, whatever the body's current state.
                m_Bodies[i].gameObject.SetActive(m_IsGameObjActive);
                m_Bodies[i].PhysicsBody.Enabled = m_Enable;
                m_Bodies[i].PhysicsBody.Awake = m_IsAwake;
            }
        }
    }
}
