// Replacement for NGUI's NGUITools (not the real library): the helpers the game's scripts call.
using UnityEngine;

public static partial class NGUITools
{
    /// <summary>Destroys every child of t (at the end of the frame); t itself stays.</summary>
    public static void DestroyChildren(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) Object.Destroy(t.GetChild(i).gameObject);
    }
}
