// Stand-in for the Unity engine members the physics part calls: a SphereCollider's radius and
// Transform.right. Not the engine.
namespace UnityEngine
{
    public partial class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public partial class Transform
    {
        /// <summary>The object's own x axis in the world.</summary>
        public Vector3 right { get { return rotation * Vector3.right; } }
    }
}
