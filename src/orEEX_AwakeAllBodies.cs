using UnityEngine;
#if NETFX_CORE
#else
#endif

using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Origin
{
    public class orEEX_AwakeAllBodies : orConditionEventExecuter
    {
        protected override void _Awake()
        {

        }

        public override void Execute()
        {
            //wake up all bodies
            foreach (Body body in FSWorldComponent.PhysicsWorld.BodyList)
            {
                body.Awake = true;
            }
        }
    }
}
