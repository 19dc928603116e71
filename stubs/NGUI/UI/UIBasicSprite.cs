// Stand-in for NGUI's sprite widgets: UIBasicSprite (type, flip, fill), UISprite (a sprite of a
// UIAtlas), UI2DSprite (a Unity Sprite) and UITexture (a whole texture). The art is blank here:
// they keep what they show and fill a plain quad when they have a texture.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both
    }

    [SerializeField] private Type mType = Type.Simple;
    [SerializeField] private Flip mFlip = Flip.Nothing;
    [SerializeField] private float mFillAmount = 1f;

    /// <summary>The texture coordinates last drawn, from 0 to 1.</summary>
    protected Rect mOuterUV = new Rect(0f, 0f, 1f, 1f);

    public Type type
    {
        get { return mType; }
        set { if (mType != value) { mType = value; MarkAsChanged(); } }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { if (mFlip != value) { mFlip = value; MarkAsChanged(); } }
    }

    /// <summary>How much of a Filled sprite shows, from 0 to 1 (it fills from the left).</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); }
        }
    }

    public virtual bool hasBorder { get { return false; } }
    public virtual float pixelSize { get { return 1f; } }

    /// <summary>Adds one quad covering the widget with the outer texture rectangle, flipped and
    /// cut to fillAmount as set.</summary>
    protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols, Rect outer, Rect inner)
    {
        Vector2 po = pivotOffset;
        float x0 = -po.x * width, y0 = -po.y * height;
        float x1 = x0 + width, y1 = y0 + height;
        float u0 = outer.xMin, u1 = outer.xMax, v0 = outer.yMin, v1 = outer.yMax;
        if (mFlip == Flip.Horizontally || mFlip == Flip.Both) { float u = u0; u0 = u1; u1 = u; }
        if (mFlip == Flip.Vertically || mFlip == Flip.Both) { float v = v0; v0 = v1; v1 = v; }
        // Filled sprites are cut only from the left here; NGUI also fills vertically and radially
        // by a fillDirection, which this stub lacks.
        if (mType == Type.Filled)
        {
            x1 = Mathf.Lerp(x0, x1, mFillAmount);
            u1 = Mathf.Lerp(u0, u1, mFillAmount);
        }
        Color c = color;
        c.a = finalAlpha;
        // One quad is added whatever the type, so Sliced and Tiled sprites are stretched like
        // Simple ones here, where NGUI draws nine slices from the inner rectangle or repeats
        // tiles.
        verts.Add(new Vector3(x0, y0));
        verts.Add(new Vector3(x0, y1));
        verts.Add(new Vector3(x1, y1));
        verts.Add(new Vector3(x1, y0));
        uvs.Add(new Vector2(u0, v0));
        uvs.Add(new Vector2(u0, v1));
        uvs.Add(new Vector2(u1, v1));
        uvs.Add(new Vector2(u1, v0));
        for (int i = 0; i < 4; i++) cols.Add(c);
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName;

    /// <summary>The atlas entry of spriteName, looked up when first needed.</summary>
    protected UISpriteData mSprite;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas == value) return;
            mAtlas = value;
            mSprite = null;
            MarkAsChanged();
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName == value) return;
            mSpriteName = value;
            mSprite = null;
            MarkAsChanged();
        }
    }

    public UISpriteData GetAtlasSprite()
    {
        if (mSprite == null && mAtlas != null) mSprite = mAtlas.GetSprite(mSpriteName);
        return mSprite;
    }

    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

    public override bool hasBorder
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            return sp != null && sp.hasBorder;
        }
    }

    /// <summary>Sizes the widget to the atlas sprite with its padding (sliced and tiled sprites
    /// with borders keep their size).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp == null || ((type == Type.Sliced || type == Type.Tiled) && sp.hasBorder)) return;
        // pixelSize is always 1 here, where NGUI's UISprite takes its atlas's pixelSize.
        width = Mathf.RoundToInt(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
        height = Mathf.RoundToInt(pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        mOuterUV = NGUIMath.ConvertToTexCoords(new Rect(sp.x, sp.y, sp.width, sp.height), tex.width, tex.height);
        int offset = verts.size;
        Fill(verts, uvs, cols, mOuterUV, mOuterUV);
        if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
    }
}

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] private Sprite mSprite2D;

    public Sprite sprite2D
    {
        get { return mSprite2D; }
        set { if (mSprite2D != value) { mSprite2D = value; MarkAsChanged(); } }
    }

    public override Texture mainTexture { get { return mSprite2D != null ? mSprite2D.texture : null; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite2D == null) return;
        width = Mathf.RoundToInt(mSprite2D.rect.width);
        height = Mathf.RoundToInt(mSprite2D.rect.height);
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Material mMaterial;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }

    public Material material
    {
        get { return mMaterial; }
        set { if (mMaterial != value) { mMaterial = value; MarkAsChanged(); } }
    }

    /// <summary>Sizes the widget to the texture.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
        if (mTexture == null) return;
        int offset = verts.size;
        // mOuterUV stays the whole texture here; NGUI's UITexture draws its uvRect, which this
        // stub lacks.
        Fill(verts, uvs, cols, mOuterUV, mOuterUV);
        if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
    }
}
