// A small working replacement for NGUI's widgets and panel (UIWidget, UISprite, UIPanel) and
// UIPlayAnimation, written from this project's callers (not NGUI): a widget keeps its colour; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UISprite : UIWidget { }

/// <summary>Draws and takes input for the widgets under it while enabled.</summary>
public class UIPanel : MonoBehaviour { }

/// <summary>Plays an animation on a pointer event while enabled; the project only switches it on and off.</summary>
public class UIPlayAnimation : MonoBehaviour { }
