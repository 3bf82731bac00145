// Stand-in for the Unity engine's Input: the mouse and the touches, set by the host's part
// (Input.SetMouseButton, Input.mousePosition, Input.SetTouches) and read by the scripts.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public int tapCount;
        public TouchPhase phase;
    }

    public static partial class Input
    {
        public static Vector3 mousePosition;
        static readonly bool[] sButtons = new bool[3], sLastButtons = new bool[3];
        static Touch[] sTouches = new Touch[0];

        /// <summary>The host's part presses or releases a mouse button before the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed) { sButtons[button] = pressed; }
        public static void SetTouches(params Touch[] touches) { sTouches = touches; }

        public static bool GetMouseButton(int button) { return sButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return sButtons[button] && !sLastButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !sButtons[button] && sLastButtons[button]; }
        public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
        public static int touchCount { get { return sTouches.Length; } }

        internal static void EndFrame() { System.Array.Copy(sButtons, sLastButtons, sButtons.Length); }
        internal static void Reset() { System.Array.Clear(sButtons); System.Array.Clear(sLastButtons); sTouches = new Touch[0]; mousePosition = Vector3.zero; }
    }
}
