// Stand-in for NGUI's drag and drop: UIDragDropItem (an object that can be dragged, or dragged as
// a copy of itself, and dropped on a UIDragDropContainer), UIDragDropContainer and UIDragObject
// (drags another transform). The drag messages come from UICamera.Drag.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None
    }

    /// <summary>Drag a copy of the item and leave the item in place.</summary>
    public bool cloneOnDrag;
    public Restriction restriction = Restriction.None;

    private Transform mParent;
    private bool mDragging;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    private void OnDragStart()
    {
        if (enabled) StartDragging();
    }

    /// <summary>Starts the drag of this item, or of a new copy beside it when cloneOnDrag; the
    /// touch then drags that copy.</summary>
    public virtual void StartDragging()
    {
        if (mDragging) return;
        if (!cloneOnDrag)
        {
            OnDragDropStart();
            return;
        }
        Transform trans = transform;
        GameObject clone = Instantiate(gameObject, trans.parent);
        clone.transform.localPosition = trans.localPosition;
        clone.transform.localRotation = trans.localRotation;
        clone.transform.localScale = trans.localScale;
        if (UICamera.currentTouch != null)
        {
            UICamera.currentTouch.current = clone;
            UICamera.currentTouch.dragged = clone;
        }
        UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
        if (item != null) item.OnDragDropStart();
    }

    private void OnDrag(Vector2 delta)
    {
        if (mDragging && enabled) OnDragDropMove(delta);
    }

    private void OnDragEnd()
    {
        if (mDragging) OnDragDropRelease(UICamera.hoveredObject);
    }

    /// <summary>While the item is dragged, its drags move it, not the scroll view it sits in.</summary>
    protected virtual void OnDragDropStart()
    {
        mDragging = true;
        mParent = transform.parent;
        UIDragScrollView scroll = GetComponent<UIDragScrollView>();
        if (scroll != null) scroll.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition += (Vector3)delta;
    }

    /// <summary>A dragged copy is destroyed. The item itself moves under the container it was
    /// dropped on, or goes back under its parent.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mDragging = false;
        UIDragScrollView scroll = GetComponent<UIDragScrollView>();
        if (scroll != null) scroll.enabled = true;
        if (cloneOnDrag)
        {
            Destroy(gameObject);
            return;
        }
        UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        if (container != null) transform.SetParent(container.transform, true);
        else transform.SetParent(mParent, true);
        NGUITools.MarkParentAsChanged(gameObject);
        UIGrid grid = transform.parent != null ? transform.parent.GetComponent<UIGrid>() : null;
        if (grid != null) grid.Reposition();
    }
}

public class UIDragDropContainer : MonoBehaviour
{
}

public class UIDragObject : MonoBehaviour
{
    /// <summary>The transform that drags of this object move.</summary>
    public Transform target;

    private void OnDrag(Vector2 delta)
    {
        if (enabled && target != null) target.localPosition += (Vector3)delta;
    }
}
