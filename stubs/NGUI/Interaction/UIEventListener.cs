// Stand-in for NGUI's UIEventListener: a component holding delegates that the touch messages
// (OnClick, OnPress, OnHover, OnScroll, OnDragOver) sent to its object call.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public FloatDelegate onScroll;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    private void OnClick() { if (onClick != null) onClick(gameObject); }
    private void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    private void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    private void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    private void OnDragOver(GameObject dragged) { if (onDragOver != null) onDragOver(gameObject); }

    /// <summary>The object's listener, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
