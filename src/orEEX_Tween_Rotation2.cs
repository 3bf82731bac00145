/*
 * Spins this object's own transform around one local Euler axis while running. m_RollSpeed is in
 * degrees per second. _Awake starts it when m_IsAutoRun is set, and Execute sets it to run or stop
 * from m_Oper.
 */
using UnityEngine;
namespace Origin
{
    //******************
    public class orEEX_Tween_Rotation2 : orConditionEventExecuter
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

        //*****
        Oper mOper;

        protected override void _Awake()
        {
            // Without auto run it stays stopped until an Execute with Start.
            mOper = m_IsAutoRun ? Oper.Start : Oper.Stop;
        }
        void Update()
        {
            if (mOper != Oper.Start) { return; }

            //rotation, for tower round
            Vector3 eulerPos = transform.localEulerAngles;

            switch (m_Axis)
            {
                case Axis.X:
                    // Scaled by frame time: a speed of 90 at a deltaTime of 0.02 adds 1.8 degrees
                    // in that frame.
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
            // Vector3 is a struct, so the changed copy must be written back to take effect.
            transform.localEulerAngles = eulerPos;
        }

        public override void Execute()
        {
            mOper = m_Oper;
        }
    }
}
