// Stands in for GoKit's GoTweenConfig: the chained settings and properties of a tween.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers a tween's settings and properties through chained calls, each of which returns the same
/// config, so that GoTween's constructor can copy the fields and add the listed properties to its
/// target. Unlike GoKit, positionPath here ignores lookAtType and lookTarget, so the object does
/// not turn to look along the path.
/// </summary>
public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
    internal float delay;
    internal int iterations = 1;
    internal GoEaseType easeType = GoEaseType.Linear;
    internal GoUpdateType propertyUpdateType = GoUpdateType.Update;
    internal bool isFrom;
    internal Action<AbstractGoTween> onCompleteHandler;
    internal Action<AbstractGoTween> onUpdateHandler;

    public GoLoopType loopType = GoLoopType.RestartFromBeginning;

    /// <summary>World position.</summary>
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        return add(new PositionTweenProperty(endValue, isRelative, false));
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return add(new PositionTweenProperty(endValue, isRelative, true));
    }

    /// <summary>Local scale.</summary>
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return add(new ScaleTweenProperty(endValue, isRelative));
    }

    /// <summary>World rotation as Euler angles.</summary>
    public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false)
    {
        return add(new EulerAnglesTweenProperty(endValue, isRelative));
    }

    /// <summary>World rotation, spherically interpolated.</summary>
    public GoTweenConfig rotation(Quaternion endValue, bool isRelative = false)
    {
        return add(new RotationTweenProperty(endValue, isRelative));
    }

    /// <summary>A float property of the target, found by its name.</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return add(new FloatTweenProperty(propertyName, endValue, isRelative));
    }

    /// <summary>World position along the path; relative paths are offsets from the start position.</summary>
    public GoTweenConfig positionPath(GoSpline path, bool isRelative = false, GoLookAtType lookAtType = GoLookAtType.None, Transform lookTarget = null)
    {
        return add(new PositionPathTweenProperty(path, isRelative));
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    /// <summary>How often the tween runs; -1 runs on without end.</summary>
    public GoTweenConfig setIterations(int iterations)
    {
        this.iterations = iterations;
        return this;
    }

    public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.loopType = loopType;
        return setIterations(iterations);
    }

    public GoTweenConfig setUpdateType(GoUpdateType updateType)
    {
        propertyUpdateType = updateType;
        return this;
    }

    public GoTweenConfig setIsFrom()
    {
        isFrom = true;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }

    /// <summary>Called after every step of the tween.</summary>
    public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
    {
        onUpdateHandler = onUpdate;
        return this;
    }

    private GoTweenConfig add(AbstractTweenProperty property)
    {
        tweenProperties.Add(property);
        return this;
    }
}
