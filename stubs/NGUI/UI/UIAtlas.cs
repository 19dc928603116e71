// Stand-in for NGUI's UIAtlas, UISpriteData and UIFont: the sprite sheet data the sprites and
// labels read (a texture and named pixel rectangles; no font glyphs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] private Texture mTexture;

    public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
    public Texture texture { get { return mTexture; } set { mTexture = value; } }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (var sd in mSprites)
            if (sd != null && sd.name == name) return sd;
        return null;
    }
}

/// <summary>One sprite of an atlas: its rectangle in the texture in pixels (from the top left),
/// the borders of a sliced sprite and the transparent padding cut away around it.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
    public int borderLeft;
    public int borderRight;
    public int borderTop;
    public int borderBottom;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;

    public bool hasBorder { get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; } }
}

public class UIFont : MonoBehaviour
{
    [SerializeField] private UIFont mReplacement;

    /// <summary>The font used in this one's place (labels keep naming this font).</summary>
    public UIFont replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }
}
