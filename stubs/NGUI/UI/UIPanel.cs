// Stand-in for NGUI's UIPanel and UIDrawCall: the panel keeps the widgets below it, their common
// alpha, depth, sorting and clipping rectangle, and refills changed widgets' geometry each frame.
// Nothing is drawn, so there are no draw calls.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnGeometryUpdated();

    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] private Vector4 mClipRange = Vector4.zero;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;
    [SerializeField] private string mSortingLayerName;
    [SerializeField] private int mSortingOrder;

    /// <summary>Called after the geometry of one or more widgets was refilled.</summary>
    public OnGeometryUpdated onGeometryUpdated;

    /// <summary>The enabled widgets whose nearest panel this is.</summary>
    public readonly List<UIWidget> widgets = new List<UIWidget>();

    public readonly List<UIDrawCall> drawCalls = new List<UIDrawCall>();

    public Transform cachedTransform { get { return transform; } }

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mAlpha == v) return;
            mAlpha = v;
            foreach (var w in widgets) w.MarkAsChanged();
        }
    }

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public string sortingLayerName { get { return mSortingLayerName; } set { mSortingLayerName = value; } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    /// <summary>The clipped rectangle before scrolling: centre x, y and size z (width), w (height).</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    /// <summary>How far the clipped rectangle has been moved by scrolling.</summary>
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    /// <summary>The clipped rectangle in the panel's space; an unclipped panel gives the whole
    /// screen in UIRoot units.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
                float h = root != null ? root.activeHeight : Screen.height;
                return new Vector4(mClipOffset.x, mClipOffset.y, h * Screen.width / Mathf.Max(1, Screen.height), h);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    /// <summary>Refills the geometry of the widgets that changed.</summary>
    internal void Refresh()
    {
        bool changed = false;
        foreach (var w in widgets.ToArray())
            if (w != null) changed |= w.UpdateGeometry();
        if (changed && onGeometryUpdated != null) onGeometryUpdated();
    }

    private void LateUpdate()
    {
        Refresh();
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip
    }

    public Shader shader { get; set; }
}
