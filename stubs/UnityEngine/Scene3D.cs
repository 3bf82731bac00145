// Stand-in for the Unity engine members the 3D scene part calls (not the engine): layer masks,
// Physics.Raycast against the scene's box and sphere colliders, a NavMeshAgent that walks its object
// straight toward its destination as frames pass (no navigation mesh is built), Mesh bounds, the
// Animator's float and integer parameters and Transform.forward.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A set of layers, one bit per GameObject.layer.</summary>
    public partial struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public partial struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public partial class BoxCollider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public partial class SphereCollider
    {
        public Vector3 center;
    }

    public static partial class Physics
    {
        /// <summary>
        /// The nearest enabled collider of an active object in the mask's layers that the ray enters
        /// within maxDistance; a collider holding the ray's origin is not hit, as in the engine.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                if (!Enter(c, ray, out t) || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        // Where the ray enters the collider, as a distance along the ray.
        static bool Enter(Collider c, Ray ray, out float t)
        {
            t = 0f;
            Transform tr = c.transform;
            if (c is SphereCollider s)
            {
                Vector3 ls = tr.lossyScale;
                float r = s.radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Max(Mathf.Abs(ls.y), Mathf.Abs(ls.z)));
                Vector3 oc = ray.origin - tr.TransformPoint(s.center);
                float b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r;
                if (q <= 0f || b > 0f || b * b < q) return false;
                t = -b - (float)System.Math.Sqrt(b * b - q);
                return true;
            }
            BoxCollider box = c as BoxCollider;
            if (box == null) return false;
            // In the box's own space the box is axis-aligned. The ray maps there point by point, so
            // a parameter along the mapped ray is the same distance along the world ray.
            Vector3 o = tr.InverseTransformPoint(ray.origin);
            Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (System.Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float a = (lo - oi) / di, b = (hi - oi) / di;
                if (a > b) { float x = a; a = b; b = x; }
                tmin = Mathf.Max(tmin, a); tmax = Mathf.Min(tmax, b);
            }
            if (tmin > tmax || tmin <= 0f) return false;
            t = tmin;
            return true;
        }
    }

    /// <summary>
    /// Walks its object in a straight line toward the destination at speed units a second and stops
    /// stoppingDistance short of it; its transform stands baseOffset above the walked point. The
    /// engine moves its agents every frame: here the host's loop calls its Update as a script's.
    /// </summary>
    public partial class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        Vector3 mDestination;
        bool mHasPath;

        public Vector3 destination
        {
            get { return mHasPath ? mDestination : Ground; }
            set { mDestination = value; mHasPath = true; }
        }
        public Vector3 velocity { get; private set; }
        /// <summary>With no navigation mesh the path has no corners: the next one is the destination.</summary>
        public Vector3 steeringTarget { get { return destination; } }

        Vector3 Ground { get { return transform.position - Vector3.up * baseOffset; } }

        void Update()
        {
            velocity = Vector3.zero;
            if (!mHasPath || Time.deltaTime <= 0f) return;
            Vector3 to = mDestination - Ground;
            float left = to.magnitude - stoppingDistance;
            if (left <= 1e-5f) return;
            Vector3 move = to.normalized * Mathf.Min(speed * Time.deltaTime, left);
            transform.position = transform.position + move;
            velocity = move / Time.deltaTime;
        }
    }

    public partial class Transform
    {
        /// <summary>The object's own z axis in the world.</summary>
        public Vector3 forward { get { return rotation * Vector3.forward; } }
    }

    public partial struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
    }

    public partial class Mesh
    {
        /// <summary>The box around the vertices, in the mesh's own space.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3[] v = vertices;
                if (v.Length == 0) return new Bounds();
                Vector3 lo = v[0], hi = v[0];
                foreach (Vector3 p in v)
                {
                    lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                    hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public partial class Animator
    {
        readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        readonly Dictionary<string, int> mInts = new Dictionary<string, int>();
        public void SetFloat(string name, float value) { mFloats[name] = value; }
        public void SetInteger(string name, int value) { mInts[name] = value; }
    }
}
