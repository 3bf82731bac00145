/*
 * Moves one Farseer body to a target position when Execute runs. Only the axes whose flags,
 * m_IsPos_X and m_IsPos_Y, are set change; the others keep the body's current value. In ConstValue
 * mode the target comes from m_Position's x and y. In Var mode it is parsed from the string values
 * of two orVar entries. Start caches m_Body's physics body in mBody, and Execute does nothing
 * while that cache is null.
 */
using UnityEngine;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Pos ")]
    public class orEventExecuter_Set_PhysicsBody_Position : orConditionEventExecuter
    {
        public enum Mode
        {
            ConstValue,
            Var
        };

        public Mode m_Mode;

        public FSBodyComponent m_Body;

        Body mBody;
        public bool m_IsPos_X = true;
        public bool m_IsPos_Y = true;
        public Vector3 m_Position;


        /// <summary>
        /// In Var mode, index 0 supplies X and index 1 supplies Y; a null entry leaves that axis at
        /// 0.
        /// </summary>
        public orVar[] m_PosVar=new orVar[2];

        /// <summary>
        /// Reused target buffer, rewritten on every Execute.
        /// </summary>
        Microsoft.Xna.Framework.FVector2 mDestPos = new Microsoft.Xna.Framework.FVector2();

        protected override void _Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            if(m_Body != null)
            {
                mBody = m_Body.PhysicsBody;
            }
            else
            {
                Debug.LogError("Error: orEventExecuter_Set_PhysicsBody_Position.m_Body == null, name:" +
                   transform.parent.name + "/" + name);
            }
        }

        public override void Execute()
        {
            if (mBody == null)
            {
                return;
            }

            //get dest value

            if (m_Mode == Mode.ConstValue)
            {
                mDestPos.X = m_Position.x;
                mDestPos.Y = m_Position.y;
            }
            else
            {
                // Reset first so that a null var gives 0 for that axis rather than the previous
                // target.
                mDestPos = Microsoft.Xna.Framework.FVector2.Zero;

                if (m_PosVar[0] != null)
                {
                    // float.TryParse uses the current culture and writes 0 on failure. For
                    // example, "3.5" gives X 3.5, while "abc" is logged and gives X 0.
                    if (float.TryParse(m_PosVar[0].m_VarValue, out mDestPos.X) == false)
                    {
                        Debug.LogError("Error, orEventExecuter_Set_PhysicsBody_Position. m_PosVar[0].value is not num: " +
                            m_PosVar[0].m_VarValue + ", name:" +
                      transform.parent.name + "/" + name);
                    }
                }

                if (m_PosVar[1] != null)
                {
                    if (float.TryParse(m_PosVar[1].m_VarValue, out mDestPos.Y) == false)
                    {
                        Debug.LogError("Error, orEventExecuter_Set_PhysicsBody_Position. m_PosVar[1].value is not num: " +
                            m_PosVar[1].m_VarValue + ", name:" +
                      transform.parent.name + "/" + name);
                    }
                }
            }
        
            // Starting from the current position keeps unflagged axes unchanged. For example, a
            // body at (4,7) with target (1,2) and only m_IsPos_X set ends at (1,7).
            Microsoft.Xna.Framework.FVector2 posNow = mBody.Position;

            if(m_IsPos_X == true)
            { 
                posNow.X = mDestPos.X;
            }

            if (m_IsPos_Y == true)
            {
                posNow.Y = mDestPos.Y;
            }
            mBody.Position = posNow; 
        }
    }
}
