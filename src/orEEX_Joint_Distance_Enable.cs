/*
 * Turns one distance joint on or off when Execute runs, writing m_IsEnable both to the Unity
 * component's enabled flag and to the underlying Farseer joint's Enabled flag. Execute does not
 * use m_BodyA and m_BodyB. _Awake compares them with the joint's own BodyA and BodyB and logs a
 * mismatch, so they serve as a check that the intended joint was assigned.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/DistanceJoint Enable")]
    public class orEEX_Joint_Distance_Enable : orConditionEventExecuter
    {
        public FSDistanceJointComponent m_Joint;

        public FSBodyComponent m_BodyA;
        public FSBodyComponent m_BodyB;

        public bool m_IsEnable=true;

        protected override void _Awake()
        {
            if (m_Joint == null)
            {
                Debug.LogError("Error: orEEX_Joint_Distance_Enable.m_Joint == null, name: " +
                transform.parent.name + "/" + name);
            }


            if (m_BodyA == null)
            {
                Debug.LogError("Error: orEEX_Joint_Distance_Enable.m_BodyA == null, name: " +
                    transform.parent.name + "/" + name);
            }

            if (m_BodyB == null)
            {
                Debug.LogError("Error: orEEX_Joint_Distance_Enable.m_BodyB == null, name: " +
                    transform.parent.name + "/" + name);
            }

            // Checked only when m_Joint is set, so a missing joint is reported once above rather
            // than also as a mismatch. The order matters: a joint whose bodies are swapped also
            // counts as a mismatch.
            if(m_Joint != null && (m_Joint.BodyA != m_BodyA || m_Joint.BodyB != m_BodyB))
            {
                Debug.LogError("Error: orEEX_Joint_Distance_Enable: (m_Joint.BodyA != m_BodyA || m_Joint.BodyB != m_BodyB), name: " +
                   transform.parent.name + "/" + name);
            }            
        }
        public override void Execute()
        {
            m_Joint.enabled = m_IsEnable;
            m_Joint.GetJoint().Enabled = m_IsEnable;
        }
    }
}
