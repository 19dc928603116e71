// Stands in for GoKit's tween property of a RectTransform's anchorMax.
using UnityEngine;

public class AnchorMaxTweenProperty : NamedTweenProperty<Vector2>
{
    public AnchorMaxTweenProperty(Vector2 endValue, bool isRelative = false)
        : base("anchorMax", endValue, isRelative, (a, b) => a + b, Vector2.LerpUnclamped)
    {
    }
}
