/*
 * Sets three values for each non-null body in m_Bodys when Execute runs: the GameObject's active
 * state, the Farseer body's Enabled flag (from m_SetIsActive) and its Awake flag. _Awake logs a
 * warning naming orEEX_PhysicsBody_Active as the replacement and logs each null slot. It also logs
 * the combination where the GameObject would be deactivated while the body is enabled. Execute
 * still applies that combination.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    public class orEventExecuter_Activate_PhysicsBody : orConditionEventExecuter
    {
        public FSBodyComponent[] m_Bodys;
        /// <summary>
        /// This drives PhysicsBody.Enabled, not the GameObject; m_IsGameObjActive drives the
        /// GameObject.
        /// </summary>
        public bool m_SetIsActive = true;
        public bool m_IsGameObjActive = true;
        public bool m_IsAwake = true;

        protected override void _Awake()
        {
            Debug.LogWarning("Warring: orEventExecuter_Activate_PhysicsBody.... use orEEX_PhysicsBody_Active to replace me, name: " +
                 transform.parent.name + "/" + name);

            for (int i = 0; i < m_Bodys.Length; ++i)
            {
                if (m_Bodys[i] == null)
                {
                    Debug.LogError("Error: orEventExecuter_Activate_PhysicsBody.m_Bodys[" + i +
                        "] == null, name: " +
                        transform.parent.name + "/" + name);
                }
            }

            // Only reported; nothing here blocks the configuration.
            if(m_IsGameObjActive == false && m_SetIsActive == true)
            {
                Debug.LogError("Error: orEventExecuter_Activate_PhysicsBody. Error configration (m_SetIsActive = true && m_IsGameObjActive = false), name: " +
                    transform.parent.name + "/" + name);
            }
        }
        public override void Execute()
        {
            for (int i = 0; i < m_Bodys.Length; ++i)
            { 
                if (m_Bodys[i] == null) continue;
                m_Bodys[i].gameObject.SetActive(m_IsGameObjActive);

                m_Bodys[i].PhysicsBody.Enabled = m_SetIsActive; 

                m_Bodys[i].PhysicsBody.Enabled = m_SetIsActive; 
                // Awake is written after Enabled, using the value configured in m_IsAwake.
                m_Bodys[i].PhysicsBody.Awake = m_IsAwake;
            }
        }
    }
}
