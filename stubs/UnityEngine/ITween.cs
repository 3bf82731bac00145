// Stand-in for the Unity engine (not the engine): the Vector3, Quaternion and Transform members that
// the iTween replacement (stubs/iTween) and the path mover call.
using System;

namespace UnityEngine
{
    public partial struct Vector3
    {
        public void Normalize() { this = normalized; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = t < 0f ? 0f : (t > 1f ? 1f : t); return a + (b - a) * t; }
    }

    public partial struct Quaternion
    {
        /// <summary>The shortest turn that takes direction from onto direction to; none if either is zero.</summary>
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            if (a == Vector3.zero || b == Vector3.zero) return identity;
            float d = Math.Max(-1f, Math.Min(1f, Vector3.Dot(a, b)));
            Vector3 axis = Vector3.Cross(a, b);
            if (axis.magnitude < 1e-6f)
            {
                if (d > 0f) return identity;
                axis = Vector3.Cross(a, Vector3.right);
                if (axis.magnitude < 1e-6f) axis = Vector3.Cross(a, Vector3.up);
            }
            return AngleAxis((float)Math.Acos(d) * Mathf.Rad2Deg, axis);
        }
    }

    public partial class Transform
    {
        /// <summary>The object's green axis in world space; setting it turns the object the shortest way.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }
    }
}
