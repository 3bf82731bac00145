/*
 * Spins an assigned transform around one of its local Euler axes at m_RollSpeed degrees per
 * second. Execute switches it between running and stopped, and m_IsAutoRun lets it start at
 * _Awake. Without m_Transform, _Awake logs an error and leaves mIsInited false, so Update never
 * rotates.
 */
using UnityEngine;
namespace Origin
{
    //******************
    [AddComponentMenu("O/EEX/Tween/Tween Rotation")]
    //******************
    public class orEEX_Tween_Rotation_3 : orConditionEventExecuter
    {
        public enum Axis
        {
            X,
            Y,
            Z
        }
        public Axis m_Axis = Axis.Y;
        public float m_RollSpeed = 1;

        public enum Oper
        {
            Start,
            Stop
        }
        public Oper m_Oper;
        public bool m_IsAutoRun = false;
        public Transform m_Transform = null;
        //*****
        Oper mOper;
        /// <summary>
        /// True only after _Awake finds m_Transform; Update checks it before touching the
        /// transform.
        /// </summary>
        bool mIsInited = false;
        protected override void _Awake()
        {
            if (m_Transform == null)
            {
                // Guards against a missing parent so the log call itself cannot fail.
                Debug.LogError("Error: orEEX_Tween_Rotation_3.m_Transform == null, name:  " + (transform.parent != null ? transform.parent.name : "") + "/" + name);
                return;
            }
            // The initial state is set explicitly, so it stays idle unless auto run is on.
            mOper = (m_IsAutoRun ? Oper.Start : Oper.Stop);
            mIsInited = true;
        }
        void Update()
        {
            if (mIsInited == false)
            {
                return;
            }
            if (mOper != Oper.Start) { return; }

            //rotation, for tower round
            Vector3 eulerPos = m_Transform.localEulerAngles;

            switch (m_Axis)
            {
                case Axis.X:
                    // A negative speed turns the other way; a speed of zero leaves the angle
                    // unchanged.
                    eulerPos.x += m_RollSpeed * Time.deltaTime;
                    break;
                case Axis.Y:
                    eulerPos.y += m_RollSpeed * Time.deltaTime;
                    break;
                case Axis.Z:
                    eulerPos.z += m_RollSpeed * Time.deltaTime;
                    break;
                default:
                    break;
            }
            m_Transform.localEulerAngles = eulerPos;
        }

        public override void Execute()
        {
            // Does not check mIsInited: the requested state is stored, but without a transform
            // Update still returns early.
            mOper = m_Oper;
        }
    }
}
