// Stands in for GoKit's GoTweenFlow and GoTweenCollectionConfig: tweens inserted at given times
// run together on the flow's clock.
using System;
using System.Collections.Generic;

public class GoTweenCollectionConfig
{
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenCollectionConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}

public class GoTweenFlow : AbstractGoTween
{
    private readonly List<KeyValuePair<float, AbstractGoTween>> _items = new List<KeyValuePair<float, AbstractGoTween>>();

    public GoTweenFlow(GoTweenCollectionConfig config)
    {
        _onComplete = config.onCompleteHandler;
    }

    internal IEnumerable<AbstractGoTween> children
    {
        get { foreach (var item in _items) yield return item.Value; }
    }

    /// <summary>Starts the tween when the flow reaches the given time; the flow lasts until its last tween ends.</summary>
    public GoTweenFlow insert(float startTime, AbstractGoTween tween)
    {
        if (tween == null) return this;
        tween.parent = this;
        Go.removeTween(tween);
        _items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
        duration = Math.Max(duration, startTime + tween.delay + tween.totalDuration);
        return this;
    }

    internal override void begin()
    {
    }

    internal override void apply(float time)
    {
        foreach (var item in _items.ToArray())
        {
            var tween = item.Value;
            if (tween.state == GoTweenState.Destroyed) continue;
            if (tween.targetDestroyed)
            {
                tween.destroy();
                continue;
            }

            float local = time - item.Key - tween.delay;
            if (local < 0f && !tween.didBegin) continue;
            tween.drive(Math.Max(0f, Math.Min(local, tween.totalDuration)));
        }
    }
}
