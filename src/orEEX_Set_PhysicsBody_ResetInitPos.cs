using UnityEngine;
#if NETFX_CORE
#else
#endif

using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Reset Body To Init Pos")]
    public class orEEX_Set_PhysicsBody_ResetInitPos : orConditionEventExecuter
    {
        public FSBodyComponent[] m_Bodies;

        Microsoft.Xna.Framework.FVector2[] mBallInitPos;
        float[] mInitRotations;

        public bool m_IsAwake = true;
        public bool m_IsBodyEnable = true;
        public bool m_IsGameObjActive = true;

        protected override void _Awake()
        {
          
        }

        // Use this for initialization
        void Start()
        {
            mBallInitPos = new Microsoft.Xna.Framework.FVector2[m_Bodies.Length];
            mInitRotations = new float[m_Bodies.Length];

            for(int i=0;i<m_Bodies.Length;++i)
            {
                if(m_Bodies[i] == null)
                {
                    Debug.LogError("Error: orEEX_Set_PhysicsBody_ResetInitPos.m_Body == null, name: " +
                      transform.parent.name + "/" + name);
                    continue;
                }

                mBallInitPos[i] = m_Bodies[i].PhysicsBody.Position;
                mInitRotations[i] = m_Bodies[i].PhysicsBody.Rotation;
            }

            
            if(m_IsBodyEnable == true && m_IsGameObjActive == false)
            {
                Debug.LogError("Error: orEEX_Set_PhysicsBody_ResetInitPos. m_IsBodyEnable == true && m_IsGameObjActive == falsel, name: " +
                      transform.parent.name + "/" + name);
                return;
            }
        }

        public override void Execute()
        {
            for (int i = 0; i < m_Bodies.Length; ++i)
            {
                if (m_Bodies[i] == null) continue;
                m_Bodies[i].PhysicsBody.Position = mBallInitPos[i];
                m_Bodies[i].PhysicsBody.Enabled = m_IsBodyEnable;
                m_Bodies[i].PhysicsBody.Awake = m_IsAwake;

                m_Bodies[i].PhysicsBody.LinearVelocity = Microsoft.Xna.Framework.FVector2.Zero;
                m_Bodies[i].PhysicsBody.AngularVelocity = 0;
                m_Bodies[i].PhysicsBody.Rotation = mInitRotations[i];

                m_Bodies[i].gameObject.SetActive(m_IsGameObjActive);

                m_Bodies[i].transform.position = new Vector2(mBallInitPos[i].X, mBallInitPos[i].Y);

            }
        }
    }
}
