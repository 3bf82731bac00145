// Stand-in for NGUI's RealTime (time that ignores Time.timeScale), not NGUI itself: its delta is the
// frame's unscaled time from the engine stand-in.
using UnityEngine;

public partial class RealTime : MonoBehaviour
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
