// Stand-in for the Unity engine members the objects part calls: turning a transform (Rotate,
// LookAt), Quaternion.LookRotation, Vector3.Cross. Not the engine.
using System;

namespace UnityEngine
{
    public partial struct Vector3
    {
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public partial struct Quaternion
    {
        /// <summary>The rotation whose forward (z) is the given direction and whose up is as near to upwards as it can be.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 z = forward.normalized;
            if (z == Vector3.zero) return identity;
            Vector3 x = Vector3.Cross(upwards, z).normalized;
            if (x == Vector3.zero) x = Vector3.Cross(Vector3.forward, z).normalized;
            Vector3 y = Vector3.Cross(z, x);
            // From the rotation matrix whose columns are x, y and z.
            float tr = x.x + y.y + z.z;
            if (tr > 0f)
            {
                float s = (float)Math.Sqrt(tr + 1f) * 2f;
                return new Quaternion((y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s, 0.25f * s);
            }
            if (x.x > y.y && x.x > z.z)
            {
                float s = (float)Math.Sqrt(1f + x.x - y.y - z.z) * 2f;
                return new Quaternion(0.25f * s, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
            }
            if (y.y > z.z)
            {
                float s = (float)Math.Sqrt(1f + y.y - x.x - z.z) * 2f;
                return new Quaternion((y.x + x.y) / s, 0.25f * s, (z.y + y.z) / s, (z.x - x.z) / s);
            }
            float t = (float)Math.Sqrt(1f + z.z - x.x - y.y) * 2f;
            return new Quaternion((z.x + x.z) / t, (z.y + y.z) / t, 0.25f * t, (x.y - y.x) / t);
        }
    }

    public partial class Transform
    {
        /// <summary>Turns by the Euler angles about the object's own axes.</summary>
        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        /// <summary>Turns the object's forward (z) toward a point in the world, its up toward the world's up.</summary>
        public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up); }
    }
}
