// Stand-in for iTween's iTweenEvent component: not the real thing, a small replacement for a tween set
// up on an object (a move to a position or a scale to a size), started by Play and ended by Stop.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public enum TweenType { MoveTo, ScaleTo }

    public string tweenName = string.Empty;
    public TweenType type = TweenType.MoveTo;
    /// <summary>The world position (MoveTo) or local scale (ScaleTo) to reach.</summary>
    public Vector3 target;
    public float time = 1f;
    public iTween.EaseType easeType = iTween.EaseType.linear;

    iTween mTween;

    /// <summary>Starts the tween from where the object is now; a running one starts over.</summary>
    public void Play()
    {
        Stop();
        mTween = iTween.Launch(gameObject, iTween.Hash(type == TweenType.MoveTo ? "position" : "scale", target,
            "time", time, "easetype", easeType), type == TweenType.MoveTo ? "move" : "scale");
    }

    /// <summary>Ends the tween where it is.</summary>
    public void Stop()
    {
        if (mTween != null) mTween.Stop();
        mTween = null;
    }
}
