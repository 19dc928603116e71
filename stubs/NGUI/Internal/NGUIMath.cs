// Stand-in for NGUI's NGUIMath: texture coordinates, spring interpolation and widget bounds.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>A pixel rectangle of a texture (y from the top) as texture coordinates (0 to 1, y from the bottom).</summary>
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
    }

    /// <summary>Moves from towards to by a frame-rate independent share: 1 - e^(-strength * deltaTime).</summary>
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - Mathf.Exp(-strength * deltaTime);
        return Vector3.Lerp(from, to, t);
    }

    /// <summary>The rectangle around the active, enabled widgets under content, in relativeTo's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        var bounds = new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        foreach (var w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Bounds b = w.CalculateBounds(relativeTo);
            if (!any) bounds = b;
            else bounds.Encapsulate(b);
            any = true;
        }
        return bounds;
    }
}
