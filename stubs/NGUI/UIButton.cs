// A small working replacement for NGUI's UIButtonColor and UIButton, written from this project's callers
// (not NGUI): the colour states tint the target widget, and a click on an enabled button runs onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    /// <summary>The object whose widget is tinted; this object when not set.</summary>
    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 1f, 0.84f, 1f);
    public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;

    protected State mState = State.Normal;
    Color mDefaultColor;
    UIWidget mWidget;
    bool mInited;

    /// <summary>The normal colour: the widget's own colour at first.</summary>
    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; if (mState == State.Normal) SetState(State.Normal, true); }
    }

    void Init()
    {
        if (mInited) return;
        mInited = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = mWidget != null ? mWidget.color : Color.white;
    }

    /// <summary>Tints the widget with the state's colour, at once or over the duration.</summary>
    public void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
        if (mWidget == null) return;
        if (instant) mWidget.color = c;
        else TweenColor.Begin(tweenTarget, duration, c);
    }

    protected virtual void OnHover(bool isOver) { if (enabled) SetState(isOver ? State.Hover : State.Normal, false); }
    protected virtual void OnPress(bool isPressed) { if (enabled) SetState(isPressed ? State.Pressed : State.Hover, false); }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>The button and its collider are on; setting it switches both and shows the normal or disabled colour.</summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}
