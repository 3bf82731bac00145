/*
 * Applies selected settings to one Farseer revolute joint when Execute runs. Each value field has
 * its own flag, and a value is written only when that flag is true, so unflagged properties keep
 * whatever the joint already has. The joint is found lazily on the first Execute by searching the
 * revolute joint components on m_Joint's GameObject for the one linking m_BodyA to m_BodyB. After
 * that it is cached in mJoint.
 */
using UnityEngine;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Joint_Revolute_Setting")]
    public class orEEX_Joint_Revolute_Setting : orConditionEventExecuter
    {
        public FSRevoluteJointComponent m_Joint;

        public FSBodyComponent m_BodyA;
        public FSBodyComponent m_BodyB; 

        /// <summary>
        /// Gate for writing m_Enable to the joint's Enabled property.
        /// </summary>
        public bool m_Enable_ = false;
        public bool m_Enable = false;
        public bool m_LimitedEnable_Set = false;
        public bool m_LimitedEnable = false;
        public bool m_LowerLimit_Set = false;
        public float m_LowerLimit=0f;
        public bool m_UpperLimit_Set = false;
        public float m_UpperLimit=0f;
        public bool m_MotorEnable_Set = false;
        public bool m_MotorEnable = false;
        public bool m_MaxMortorTorque_Set = false;
        public float m_MaxMotorTorque=0f;
        public bool m_MotorSpeed_Set = false;
        public float m_MotorSpeed=0f;
       
        /// <summary>
        /// Cached Farseer joint. It is null until the first successful lookup in Execute, and the
        /// lookup is repeated on every call while it stays null.
        /// </summary>
        RevoluteJoint mJoint;

        protected override void _Awake()
        {
            if (m_Joint == null)
            {
                Debug.LogError("Error: orEEX_Joint_Revolute_Setting.m_Joint == null, name: " +
                transform.parent.name + "/" + name);
            }


            if (m_BodyA == null)
            {
                Debug.LogError("Error: orEEX_Joint_Revolute_Setting.m_BodyA == null, name: " +
                    transform.parent.name + "/" + name);
            }

            if (m_BodyB == null)
            {
                Debug.LogError("Error: orEEX_Joint_Revolute_Setting.m_BodyB == null, name: " +
                    transform.parent.name + "/" + name);
            }

           
        }
        public override void Execute()
        {
            // Returns at once while this component is disabled, so disabling it holds back all
            // settings.
            if (enabled == false)
            {
                return;
            }

            if (mJoint == null)
            {
                // GetComponents searches m_Joint's whole GameObject, so m_Joint can be any
                // revolute joint component there. When several share that object, the body pair
                // picks the right one.
                FSRevoluteJointComponent[] fsJoints = m_Joint.GetComponents<FSRevoluteJointComponent>();
                for (int i = 0; i < fsJoints.Length; ++i)
                {
                    // The bodies must match in order: a component with BodyA and BodyB swapped is
                    // not selected.
                    if (fsJoints[i].BodyA == m_BodyA && fsJoints[i].BodyB == m_BodyB)
                    {
                        mJoint = fsJoints[i].GetJoint();
                        break;
                    }
                }
            }

            // Logged on every Execute for as long as no matching joint exists.
            if(mJoint == null)
            {
                Debug.LogError("Error: orEEX_Joint_Revolute_Setting.mJoint == null, name: " +
                   transform.parent.name + "/" + name);
                return;
            }

            if (m_Enable_ == true)
            {
                mJoint.Enabled = m_Enable;
            }

            if(m_LimitedEnable_Set == true)
            {
                mJoint.LimitEnabled = m_LimitedEnable;
            }

            if (m_LowerLimit_Set == true)
            {
                // Lower and upper limits are written separately, each under its own flag, so one
                // can change while the other keeps the joint's current value.
                mJoint.LowerLimit = m_LowerLimit;
            }

            if (m_UpperLimit_Set == true)
            {
                mJoint.UpperLimit = m_UpperLimit;
            }

            if (m_MotorEnable_Set == true)
            {
                // Motor settings, like the limits, are independent: speed and torque can be
                // updated without switching the motor itself on or off.
                mJoint.MotorEnabled = m_MotorEnable;
            }

            if (m_MaxMortorTorque_Set == true)
            {
                mJoint.MaxMotorTorque = m_MaxMotorTorque;
            }

            if (m_MotorSpeed_Set == true)
            {
                mJoint.MotorSpeed = m_MotorSpeed;
            }
        }
    }
}
