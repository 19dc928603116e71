// Stands in for Prime31 TouchKit's tap recognizer and its rectangle type: it counts the taps
// inside its frame in a row and fires once the required number is reached; a tap outside starts
// the count again.
using System;
using UnityEngine;

public struct TKRect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public bool contains(Vector2 point)
    {
        return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
    }
}

public class TKTapRecognizer
{
    public int numberOfTapsRequired = 1;

    /// <summary>Where taps count; null means the whole screen.</summary>
    public TKRect? boundaryFrame;

    public event Action<TKTapRecognizer> gestureRecognizedEvent;

    private int taps;

    internal void Tap(Vector2 screenPosition)
    {
        if (boundaryFrame.HasValue && !boundaryFrame.Value.contains(screenPosition))
        {
            taps = 0;
            return;
        }

        if (++taps < numberOfTapsRequired) return;
        taps = 0;
        if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
    }
}
