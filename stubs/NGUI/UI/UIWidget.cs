// Stand-in for NGUI's UIWidget and UIGeometry: a rectangle with colour, alpha, depth, size, pivot
// and side anchors, registered with the UIPanel above it, whose geometry is filled by OnFill.
using System;
using UnityEngine;

public class UIGeometry
{
    public BetterList<Vector3> verts = new BetterList<Vector3>();
    public BetterList<Vector2> uvs = new BetterList<Vector2>();
    public BetterList<Color> cols = new BetterList<Color>();

    public bool hasVertices { get { return verts.size > 0; } }

    public void Clear()
    {
        verts.Clear();
        uvs.Clear();
        cols.Clear();
    }
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    /// <summary>
    /// One side's anchor: the side sits at <c>relative</c> (0 = left/bottom, 1 = right/top) across
    /// the target's rectangle, plus <c>absolute</c> units.
    /// </summary>
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols);

    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private Pivot mPivot = Pivot.Center;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;
    [SerializeField] private int mDepth;

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    /// <summary>Called after OnFill has added this widget's vertices.</summary>
    public OnPostFillCallback onPostFill;

    /// <summary>The draw call holding this widget's geometry: nothing is drawn here, so none.</summary>
    [NonSerialized] public UIDrawCall drawCall;

    [NonSerialized] public UIGeometry geometry = new UIGeometry();

    private UIPanel mPanel;
    private Transform mTrans;
    private Transform mParent;
    private bool mChanged = true;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public GameObject cachedGameObject { get { return gameObject; } }

    public Color color
    {
        get { return mColor; }
        set
        {
            mColor = value;
            MarkAsChanged();
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    /// <summary>The alpha on screen: this widget's alpha times that of every widget and panel above it.</summary>
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (Transform t = cachedTransform; t != null; t = t.parent)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null && p.enabled) a *= p.alpha;
                if (t == cachedTransform) continue;
                UIWidget w = t.GetComponent<UIWidget>();
                if (w != null && w.enabled) a *= w.alpha;
            }
            return a;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
    }

    public int width
    {
        get { return mWidth; }
        set { if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
    }

    public int height
    {
        get { return mHeight; }
        set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
    }

    /// <summary>Changing the pivot keeps the rectangle where it is and moves the transform instead.</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector2 before = pivotOffset;
            mPivot = value;
            Vector2 after = pivotOffset;
            Vector3 pos = cachedTransform.localPosition;
            Vector3 scale = cachedTransform.localScale;
            pos.x += (after.x - before.x) * mWidth * scale.x;
            pos.y += (after.y - before.y) * mHeight * scale.y;
            cachedTransform.localPosition = pos;
            MarkAsChanged();
        }
    }

    /// <summary>Where the pivot sits in the rectangle: x 0 left to 1 right, y 0 bottom to 1 top.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public Vector3 localCenter
    {
        get
        {
            Vector2 po = pivotOffset;
            return new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, 0f);
        }
    }

    public Vector3 worldCenter { get { return cachedTransform.TransformPoint(localCenter); } }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            return mPanel;
        }
    }

    public bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0.001f; } }
    public bool hasVertices { get { return geometry.hasVertices; } }

    public virtual Texture mainTexture { get { return null; } set { } }

    /// <summary>Bottom-left and top-right corners in the widget's own space.</summary>
    private void LocalRect(out Vector3 min, out Vector3 max)
    {
        Vector2 po = pivotOffset;
        min = new Vector3(-po.x * mWidth, -po.y * mHeight, 0f);
        max = new Vector3(min.x + mWidth, min.y + mHeight, 0f);
    }

    /// <summary>The widget's rectangle in the space of <paramref name="relativeTo"/> (own space when null).</summary>
    public Bounds CalculateBounds(Transform relativeTo)
    {
        Vector3 min, max;
        LocalRect(out min, out max);
        if (relativeTo == null) return new Bounds((min + max) * 0.5f, max - min);
        Vector3 a = relativeTo.InverseTransformPoint(cachedTransform.TransformPoint(min));
        var b = new Bounds(a, Vector3.zero);
        b.Encapsulate(relativeTo.InverseTransformPoint(cachedTransform.TransformPoint(new Vector3(min.x, max.y))));
        b.Encapsulate(relativeTo.InverseTransformPoint(cachedTransform.TransformPoint(max)));
        b.Encapsulate(relativeTo.InverseTransformPoint(cachedTransform.TransformPoint(new Vector3(max.x, min.y))));
        return b;
    }

    /// <summary>Places the rectangle in the parent's space: x, y is its bottom-left corner.</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        int w = Mathf.RoundToInt(width), h = Mathf.RoundToInt(height);
        this.width = w;
        this.height = h;
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(x + po.x * w, y + po.y * h, pos.z);
    }

    public void MarkAsChanged() { mChanged = true; }

    /// <summary>Snaps the position to whole units.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }

    /// <summary>Adds this widget's vertices; the plain widget has none.</summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
    }

    /// <summary>Refills the geometry if the widget changed; true when it did.</summary>
    internal bool UpdateGeometry()
    {
        if (!mChanged) return false;
        mChanged = false;
        geometry.Clear();
        if (isVisible) OnFill(geometry.verts, geometry.uvs, geometry.cols);
        return true;
    }

    /// <summary>Finds the panel again after the widget moved in the hierarchy.</summary>
    internal void ParentHasChanged()
    {
        mParent = cachedTransform.parent;
        UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
        if (p != mPanel)
        {
            if (mPanel != null) mPanel.widgets.Remove(this);
            mPanel = p;
            if (mPanel != null && isActiveAndEnabled && !mPanel.widgets.Contains(this)) mPanel.widgets.Add(this);
        }
        MarkAsChanged();
    }

    protected virtual void Awake()
    {
        mTrans = transform;
    }

    protected virtual void OnEnable()
    {
        mParent = cachedTransform.parent;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel != null && !mPanel.widgets.Contains(this)) mPanel.widgets.Add(this);
        MarkAsChanged();
    }

    protected virtual void OnDisable()
    {
        if (mPanel != null) mPanel.widgets.Remove(this);
    }

    private void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    public void Update()
    {
        if (mParent != cachedTransform.parent) ParentHasChanged();
        UpdateAnchors();
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
    }

    /// <summary>Moves and sizes the widget so its anchored sides follow their targets; a side
    /// without a target keeps the width or height.</summary>
    private void UpdateAnchors()
    {
        bool l = leftAnchor.target, r = rightAnchor.target, b = bottomAnchor.target, t = topAnchor.target;
        if (!(l || r || b || t)) return;
        Transform parent = cachedTransform.parent;
        Vector2 po = pivotOffset;
        Vector3 pos = cachedTransform.localPosition;
        float left = pos.x - po.x * mWidth, bottom = pos.y - po.y * mHeight;
        float right = left + mWidth, top = bottom + mHeight;
        if (l) left = AnchorSide(leftAnchor, parent, true);
        if (r) right = AnchorSide(rightAnchor, parent, true);
        if (l && !r) right = left + mWidth;
        else if (r && !l) left = right - mWidth;
        if (b) bottom = AnchorSide(bottomAnchor, parent, false);
        if (t) top = AnchorSide(topAnchor, parent, false);
        if (b && !t) top = bottom + mHeight;
        else if (t && !b) bottom = top - mHeight;
        SetRect(left, bottom, right - left, top - bottom);
    }

    private static float AnchorSide(AnchorPoint anchor, Transform parent, bool horizontal)
    {
        UIWidget w = anchor.target.GetComponent<UIWidget>();
        Vector3 min, max;
        if (w != null)
        {
            w.LocalRect(out min, out max);
            min = w.cachedTransform.TransformPoint(min);
            max = w.cachedTransform.TransformPoint(max);
        }
        else min = max = anchor.target.position;
        if (parent != null)
        {
            min = parent.InverseTransformPoint(min);
            max = parent.InverseTransformPoint(max);
        }
        float lo = horizontal ? min.x : min.y, hi = horizontal ? max.x : max.y;
        return Mathf.Lerp(lo, hi, anchor.relative) + anchor.absolute;
    }
}
