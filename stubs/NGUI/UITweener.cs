// A small working replacement for NGUI's UITweener, written from this project's callers (not NGUI):
// while enabled, the factor moves from 0 to 1 (or back) over the duration as frames pass, and the
// value is set from it; a Once tween then switches itself off and runs onFinished once.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;

    /// <summary>Sets the tweened value at the factor (0 is from, 1 is to).</summary>
    protected abstract void OnUpdate(float factor);

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= (int)mFactor; else if (mFactor < 0f) mFactor += 1f; }
        else if (style == Style.PingPong) { if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; } else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; } }
        bool finished = style == Style.Once && (mFactor >= 1f || mFactor <= 0f);
        mFactor = Mathf.Min(1f, Mathf.Max(0f, mFactor));
        OnUpdate(mFactor);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void PlayForward() { mDirection = 1; enabled = true; }

    /// <summary>Goes back to the start of the current direction and sets the value there.</summary>
    public void ResetToBeginning() { mFactor = mDirection < 0 ? 1f : 0f; OnUpdate(mFactor); }

    /// <summary>Replaces the finish calls with this one.</summary>
    public void SetOnFinished(EventDelegate.Callback call) { onFinished.Clear(); EventDelegate.Add(onFinished, call); }
    public void AddOnFinished(EventDelegate.Callback call) { EventDelegate.Add(onFinished, call); }

    /// <summary>The tween of type T on the object (added if it has none), started forward from 0 over the duration.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.GetComponent<T>();
        if (t == null) t = go.AddComponent<T>();
        t.duration = duration; t.mFactor = 0f; t.mDirection = 1;
        t.enabled = true;
        return t;
    }
}
