// A small working replacement for NGUI's TweenColor, TweenScale, TweenPosition and TweenRotation, written
// from this project's callers (not NGUI): each sets its value between from and to at the tween's factor.
using UnityEngine;

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    Color mColor = Color.white;

    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
        set { mColor = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor t = Begin<TweenColor>(go, duration);
        t.from = t.value; t.to = color;
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale; t.to = scale;
        return t;
    }
}

/// <summary>Tweens the local position, or the world position when worldSpace is set.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace = false;

    protected override void OnUpdate(float factor)
    {
        Vector3 v = Vector3.Lerp(from, to, factor);
        if (worldSpace) transform.position = v; else transform.localPosition = v;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.worldSpace = worldSpace;
        t.from = worldSpace ? go.transform.position : go.transform.localPosition; t.to = pos;
        return t;
    }
}

/// <summary>Tweens the local rotation between two sets of euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}
