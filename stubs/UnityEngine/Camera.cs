// Stand-in for the Unity engine's Camera, Ray and Screen size: a camera that projects between
// the world and the screen (orthographic or perspective), and no rendering.
using System;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public bool orthographic = false;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }
        float Focal { get { return 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float nx, ny;
            if (orthographic) { nx = l.x / (orthographicSize * Aspect); ny = l.y / orthographicSize; }
            else { nx = l.x * Focal / (Aspect * l.z); ny = l.y * Focal / l.z; }
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        /// <summary>The screen point's z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float nx = s.x / Screen.width * 2f - 1f, ny = s.y / Screen.height * 2f - 1f;
            Vector3 l = orthographic ? new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, s.z)
                                     : new Vector3(nx * Aspect * s.z / Focal, ny * s.z / Focal, s.z);
            return transform.position + transform.rotation * l;
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), transform.rotation * Vector3.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - transform.position);
        }
    }

    public partial struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static partial class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 that the host may set; in Unity these are read-only and report the
        /// real window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }
}
