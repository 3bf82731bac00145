/*
 * Moves and/or rotates one Farseer body when Execute runs, either to match a Unity Transform
 * (Transform mode) or to fixed values (ConstNum mode). m_Position_ and m_Rotation_ choose which
 * parts change. Start caches m_Body's physics body in mBody and logs any missing references.
 * Transform mode returns early when m_DestTransform is null.
 */
using UnityEngine;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Body Transform ")]
    public class orEventExecuter_Set_PhysicsBody_Transform : orConditionEventExecuter
    {
        public enum Mode
        {
            Transform,
            ConstNum
        };

        public FSBodyComponent m_Body;
        public Mode m_Mode;

        public bool m_Position_ = true;
        public bool m_Rotation_ = false;

        public Transform m_DestTransform;

        public string m_____________ = "-----------------------";

        public Vector2 m_Position;
        /// <summary>
        /// ConstNum mode writes this straight to Body.Rotation, which Farseer keeps in radians.
        /// Transform mode instead converts the target's angle from degrees.
        /// </summary>
        public float m_Rotation;

        public string m______________ = "-----------------------";

        Body mBody;

        Microsoft.Xna.Framework.FVector2 mDestPos = new Microsoft.Xna.Framework.FVector2();

        protected override void _Awake()
        {

        }

        // Use this for initialization
        void Start()
        {

            // Transform mode needs a target. It is only logged here, and Execute returns early
            // when the target is missing.
            if (m_Mode == Mode.Transform && m_DestTransform == null)
            {
                Debug.LogError("Error: orEventExecuter_SetToTransform.m_DestTransform == null, name: " +
                    name);
            }

            if (m_Body != null)
            {
                mBody = m_Body.PhysicsBody;
            }
            else
            {
                Debug.LogError("Error: orEventExecuter_SetToTransform.m_Body == null, name: " +
                    name);
            }
        }

        public override void Execute()
        {
            switch (m_Mode)
            {
                case Mode.Transform:

                    if (m_DestTransform == null)
                    {
                        return;
                    }

                    if (m_Position_ == true)
                    {
                        // Only x and y of the target's world position are used; z is dropped.
                        mDestPos.X = m_DestTransform.position.x;
                        mDestPos.Y = m_DestTransform.position.y;

                        // The current rotation is passed back so this step moves the body without
                        // turning it.
                        mBody.SetTransform(mDestPos, mBody.Rotation);
                    }

                    if (m_Rotation_ == true)
                    {
                        // Position is read back from the body, so this step keeps whatever the
                        // position step just set, or the existing position when that step was
                        // skipped.
                        mDestPos = mBody.Position;                       
                        // Unity's eulerAngles are in degrees, and Deg2Rad converts them; for
                        // example, 90 becomes about 1.5708 radians.
                        mBody.SetTransform(mDestPos, m_DestTransform.eulerAngles.z * Mathf.Deg2Rad);
                    }
                    break;
                case Mode.ConstNum:

                    if (m_Position_ == true)
                    {
                        // ConstNum mode sets Position and Rotation as separate properties rather
                        // than through SetTransform.
                        mBody.Position = new Microsoft.Xna.Framework.FVector2(m_Position.x, m_Position.y);
                    }

                    if (m_Rotation_ == true)
                    {
                        mBody.Rotation = m_Rotation;
                    }
                    break;
            }

        }
    }
}
