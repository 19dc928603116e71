// Stands in for GoKit's transform shortcuts (GoKitTweenExtensions): only what the game calls.
using UnityEngine;

public static class GoKitTweenExtensions
{
    /// <summary>Tweens the transform's local scale to endValue over duration seconds.</summary>
    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative));
    }
}
