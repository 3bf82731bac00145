/*
 * Sets the Farseer joint Enabled flag of each non-null distance joint component in m_Joints to
 * m_IsEnable when Execute runs. Unlike orEEX_Joint_Distance_Enable, it leaves the components' own
 * enabled flags unchanged. _Awake logs a warning naming that class as the replacement.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Origin
{
    public class orEEX_Set_DistanceJoint_Enable : orConditionEventExecuter
    {
        public FSDistanceJointComponent[] m_Joints;

        public bool m_IsEnable=true;

        protected override void _Awake()
        {
            Debug.LogWarning("Use orEEX_Joint_Distance_Enable to replace me ." +
                        transform.parent.name + "/" + name);

            for (int i = 0; i < m_Joints.Length; ++i)
            {
                // Null slots are logged here without their index; Execute skips them.
                if (m_Joints[i] == null)
                {
                    Debug.LogError("Error: orEEX_Set_Joint_Enable.m_Joints == null, name: " +
                        transform.parent.name + "/" + name);
                }
            }
        }
        public override void Execute()
        {
            for(int i=0;i<m_Joints.Length;++i)
            {
                if (m_Joints[i] == null) continue;
                // Only the physics-side joint flag changes here.
                m_Joints[i].GetJoint().Enabled = m_IsEnable;
            }
        }
    }
}
