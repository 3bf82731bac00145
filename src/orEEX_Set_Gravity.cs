using UnityEngine;

#if NETFX_CORE

using Microsoft.Xna.Framework;
#else

using Microsoft.Xna.Framework;
#endif

using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;


namespace Origin
{
    [AddComponentMenu("O/EEX/Physics2D/Set Gravity ")]
    public class orEEX_Set_Gravity : orConditionEventExecuter
    {
        public Vector2 m_Gravity;
        Microsoft.Xna.Framework.FVector2 mGravity = new Microsoft.Xna.Framework.FVector2(0, -9.8f);


        protected override void _Awake()
        {
            mGravity.X = m_Gravity.x;
            mGravity.Y = m_Gravity.y;
        }
        public override void Execute()
        {
            FSWorldComponent.PhysicsWorld.Gravity = mGravity;
        }
    }
}
