// Stand-in for the Unity engine members that the NGUI replacement and the ui part call: Color.Lerp
// and the colliders that NGUI's pointer events go through (here only switched on and off).
namespace UnityEngine
{
    public partial struct Color
    {
        public static Color Lerp(Color a, Color b, float t)
        {
            t = t < 0f ? 0f : (t > 1f ? 1f : t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
    }

    public partial class BoxCollider : Collider { }
    public partial class SphereCollider : Collider { }
}
