// A small working replacement for NGUI's drag and drop (UIDragDropItem, UIDragDropContainer, UICamera's
// hovered object and NGUITools.FindInParents and Destroy), written from this project's callers (not NGUI).
// The host's part drags as NGUI's event system would: OnDragStart, OnDrag(delta), then OnDragEnd over
// UICamera.hoveredObject, and OnDrop(item) sent to that object.
using UnityEngine;

/// <summary>The event system's state that the drag and drop reads: the object under the pointer.</summary>
public static class UICamera
{
    public static GameObject hoveredObject;
}

/// <summary>A drop target: items dropped on it (or on its children) become children of reparentTarget.</summary>
public class UIDragDropContainer : MonoBehaviour
{
    /// <summary>Where dropped items go; the container itself when not set.</summary>
    public Transform reparentTarget;

    protected virtual void Start() { if (reparentTarget == null) reparentTarget = transform; }
}

/// <summary>
/// An item the pointer can drag. A drag remembers the parent and turns the item's input off (so the pointer
/// hits what lies under it); the release turns input back on and puts the item into the container under
/// the pointer, or back under its parent.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    /// <summary>The parent when the drag started.</summary>
    protected Transform mParent;
    protected Collider mCollider;
    protected UIButton mButton;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
    }

    protected virtual void Update() { }

    protected virtual void OnDragStart()
    {
        if (!enabled || mDragging) return;
        mDragging = true;
        mParent = mTrans.parent;
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (mDragging) mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    protected virtual void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;

        UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        if (container != null)
        {
            mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
            Vector3 pos = mTrans.localPosition;
            pos.z = 0f;
            mTrans.localPosition = pos;
        }
        else mTrans.parent = mParent;
    }
}

public static partial class NGUITools
{
    /// <summary>The first T on go or on one of its parents; null if none.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>Destroys obj at the end of the frame; a game object leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
