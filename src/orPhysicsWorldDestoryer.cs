/*
 * When this object is destroyed, clears the shared physics world, if one exists.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/FrameWork/PhysicsWorld Destoryer")]
    public class orPhysicsWorldDestoryer : MonoBehaviour
    {
        public void OnDestroy()
        {
            if (FSWorldComponent.PhysicsWorld != null)
            {
                FSWorldComponent.PhysicsWorld.Clear();
            }
        }
    }
}
