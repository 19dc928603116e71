// Stands in for GoKit's GoTween: a tween of one target, built from a GoTweenConfig, whose
// properties interpolate the target's values.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTween : AbstractGoTween
{
    private readonly List<AbstractTweenProperty> _tweenProperties = new List<AbstractTweenProperty>();
    private GoEaseType _easeType;

    public object target { get; private set; }

    /// <summary>True when the tween runs from the configured values to the target's current ones.</summary>
    public bool isFrom { get; private set; }

    /// <summary>The ease of every property; may be changed between runs.</summary>
    public GoEaseType easeType
    {
        get { return _easeType; }
        set
        {
            _easeType = value;
            foreach (var property in _tweenProperties) property.init(this);
        }
    }

    public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
    {
        this.target = target;
        this.duration = duration;
        delay = config.delay;
        iterations = config.iterations == 0 ? 1 : config.iterations;
        loopType = config.loopType;
        updateType = config.propertyUpdateType;
        isFrom = config.isFrom;
        _easeType = config.easeType;
        _onComplete = onComplete ?? config.onCompleteHandler;
        _onUpdate = config.onUpdateHandler;

        foreach (var property in config.tweenProperties) addTweenProperty(property);
    }

    /// <summary>Adds a property; one that cannot work on the target is left out with a warning.</summary>
    public void addTweenProperty(AbstractTweenProperty tweenProp)
    {
        if (!tweenProp.validateTarget(target))
        {
            Debug.LogWarning("GoKit: " + tweenProp.GetType().Name + " cannot tween " + (target ?? "null") + "; it is left out.");
            return;
        }

        tweenProp.init(this);
        _tweenProperties.Add(tweenProp);
    }

    internal override bool targetDestroyed
    {
        get
        {
            var unityObject = target as UnityEngine.Object;
            return (object)unityObject != null && unityObject == null;
        }
    }

    internal override void begin()
    {
        foreach (var property in _tweenProperties) property.prepareForUse();
    }

    internal override void apply(float time)
    {
        foreach (var property in _tweenProperties) property.tick(time);
    }
}
