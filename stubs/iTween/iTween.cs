// Stand-in for the iTween tweening library: not the real iTween, a small replacement written from this
// project's callers (Hash, MoveTo, ScaleTo, PutOnPath, PointOnPath, EaseType).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween on an object: MoveTo and ScaleTo add it, its Update advances it by Time.deltaTime,
/// and at the end it sends "oncomplete" (with "oncompleteparams") to "oncompletetarget", by default the
/// tweened object, then removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad }

    string mType;
    Vector3 mFrom, mTo;
    Vector3[] mPath;
    float mTime = 1f, mElapsed;
    EaseType mEase = EaseType.linear;
    string mOnComplete;
    GameObject mCompleteTarget;
    object mCompleteParams;

    /// <summary>Pairs of key and value; keys are read without regard to case, as "easeType" or "easetype".</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Moves to "position", or along "path" (world points) from its first point to its last.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

    /// <summary>Scales the local scale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

    internal static iTween Launch(GameObject target, Hashtable args, string type)
    {
        // A new tween of a kind replaces the one of that kind already running on the object.
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.mType == type) old.Stop();
        iTween t = target.AddComponent<iTween>();
        t.mType = type;
        if (args["time"] != null) t.mTime = Convert.ToSingle(args["time"]);
        if (args["easetype"] is EaseType e) t.mEase = e;
        t.mOnComplete = args["oncomplete"] as string;
        t.mCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        t.mCompleteParams = args["oncompleteparams"];
        if (type == "scale") { t.mFrom = target.transform.localScale; t.mTo = (Vector3)args["scale"]; }
        else if (args["path"] is Vector3[] path) t.mPath = (Vector3[])path.Clone();
        else { t.mFrom = target.transform.position; t.mTo = (Vector3)args["position"]; }
        return t;
    }

    internal void Stop() { enabled = false; Destroy(this); }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float p = mTime > 0f ? Mathf.Min(mElapsed / mTime, 1f) : 1f;
        float e = Ease(mEase, p);
        if (mType == "scale") transform.localScale = Vector3.Lerp(mFrom, mTo, e);
        else if (mPath != null) PutOnPath(gameObject, mPath, e);
        else transform.position = Vector3.Lerp(mFrom, mTo, e);
        if (p < 1f) return;
        Stop();
        if (!string.IsNullOrEmpty(mOnComplete) && mCompleteTarget != null)
            mCompleteTarget.SendMessage(mOnComplete, mCompleteParams, SendMessageOptions.DontRequireReceiver);
    }

    static float Ease(EaseType type, float p)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return p * (2f - p);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            default: return p;
        }
    }

    /// <summary>Places the object at the point of the path at percent (0..1).</summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }

    /// <summary>
    /// The point at percent (0..1) of a smooth curve (Catmull-Rom) through every node; each span between
    /// two nodes takes an equal share of the percentage, and the curve runs straight on past the ends.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        int n = path.Length;
        if (n == 1) return path[0];
        percent = percent < 0f ? 0f : (percent > 1f ? 1f : percent);
        float f = percent * (n - 1);
        int i = Math.Min((int)f, n - 2);
        float u = f - i;
        Vector3 p0 = i > 0 ? path[i - 1] : 2f * path[0] - path[1];
        Vector3 p1 = path[i], p2 = path[i + 1];
        Vector3 p3 = i + 2 < n ? path[i + 2] : 2f * path[n - 1] - path[n - 2];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                       + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }
}
