// Stand-in for NGUI's scrolling: UIScrollView (moves its panel's content and clip offset),
// UIDragScrollView (passes its object's drags and wheel to a scroll view), SpringPanel (springs a
// panel to a position) and UICenterOnChild (springs the scroll view to centre a child).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted
    }

    public delegate void OnDragNotification();

    /// <summary>UI units moved for one step of the scroll wheel.</summary>
    private const float ScrollStep = 50f;

    public Movement movement = Movement.Horizontal;
    public bool disableDragIfFits;
    public OnDragNotification onDragStarted;

    private UIPanel mPanel;
    private bool mDragging;
    private bool mHasStart;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    /// <summary>The rectangle around the content's widgets, in the scroll view's space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    /// <summary>True when the content is wider than the clipped view.</summary>
    public bool shouldMoveHorizontally { get { return panel == null || bounds.size.x > panel.finalClipRegion.z + 0.0001f; } }
    public bool shouldMoveVertically { get { return panel == null || bounds.size.y > panel.finalClipRegion.w + 0.0001f; } }

    private void Awake()
    {
        KeepStart();
    }

    private void KeepStart()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        mStartClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }

    /// <summary>Moves the content by the amount, keeping the clipped area where it is on screen.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel == null) return;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    public void Press(bool pressed)
    {
        if (!pressed) mDragging = false;
    }

    /// <summary>Moves the content by a drag, along the axes it may move on.</summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        if (disableDragIfFits && !shouldMoveHorizontally && !shouldMoveVertically) return;
        if (!mDragging)
        {
            mDragging = true;
            DisableSpring();
            if (onDragStarted != null) onDragStarted();
        }
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f));
    }

    /// <summary>Scrolls by wheel steps: up (positive) moves the content down or right.</summary>
    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        DisableSpring();
        float move = -delta * ScrollStep;
        MoveRelative(canMoveVertically ? new Vector3(0f, move) : new Vector3(-move, 0f));
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Puts the content back where it was at the start.</summary>
    public void ResetPosition()
    {
        KeepStart();
        DisableSpring();
        transform.localPosition = mStartPosition;
        if (panel != null) panel.clipOffset = mStartClipOffset;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    /// <summary>The scroll view to move; the one above this object when not set.</summary>
    public UIScrollView scrollView;

    private void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    private void OnPress(bool pressed)
    {
        if (scrollView != null && enabled) scrollView.Press(pressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (scrollView != null && enabled) scrollView.Drag(delta);
    }

    private void OnScroll(float delta)
    {
        if (scrollView != null && enabled) scrollView.Scroll(delta);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Starts springing the panel's object to the local position.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Transform trans = transform;
        Vector3 before = trans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        trans.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    /// <summary>Called once the scroll view has come to rest on the child.</summary>
    public SpringPanel.OnFinished onFinished;

    /// <summary>Springs the scroll view above this object until the target is at the centre of its view.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (target == null || sv == null || sv.panel == null) return;
        UIPanel panel = sv.panel;
        Transform pt = panel.cachedTransform;
        Vector4 clip = panel.finalClipRegion;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
