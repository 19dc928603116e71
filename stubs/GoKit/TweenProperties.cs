// Stands in for GoKit's tween property classes (position, scale, rotation, named float/int/color
// properties, RectTransform values, position along a path) as the game's scripts create them.
using UnityEngine;

public class PositionTweenProperty : NamedTweenProperty<Vector3>
{
    public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false)
        : base(useLocalPosition ? "localPosition" : "position", endValue, isRelative, (a, b) => a + b, Vector3.LerpUnclamped)
    {
    }
}

/// <summary>The target's local scale.</summary>
public class ScaleTweenProperty : NamedTweenProperty<Vector3>
{
    public ScaleTweenProperty(Vector3 endValue, bool isRelative = false)
        : base("localScale", endValue, isRelative, (a, b) => a + b, Vector3.LerpUnclamped)
    {
    }
}

public class FloatTweenProperty : NamedTweenProperty<float>
{
    public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false)
        : base(propertyName, endValue, isRelative, (a, b) => a + b, Mathf.LerpUnclamped)
    {
    }
}

public class IntTweenProperty : NamedTweenProperty<int>
{
    public IntTweenProperty(string propertyName, int endValue, bool isRelative = false)
        : base(propertyName, endValue, isRelative, (a, b) => a + b, (a, b, t) => Mathf.RoundToInt(a + (b - a) * t))
    {
    }
}

public class ColorTweenProperty : NamedTweenProperty<Color>
{
    public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false)
        : base(propertyName, endValue, isRelative, (a, b) => a + b, Color.LerpUnclamped)
    {
    }
}

/// <summary>A RectTransform's anchorMin.</summary>
public class AnchorMinTweenProperty : NamedTweenProperty<Vector2>
{
    public AnchorMinTweenProperty(Vector2 endValue, bool isRelative = false)
        : base("anchorMin", endValue, isRelative, (a, b) => a + b, Vector2.LerpUnclamped)
    {
    }
}

public class AnchoredPositionTweenProperty : NamedTweenProperty<Vector2>
{
    public AnchoredPositionTweenProperty(Vector2 endValue, bool isRelative = false)
        : base("anchoredPosition", endValue, isRelative, (a, b) => a + b, Vector2.LerpUnclamped)
    {
    }
}

public class AnchoredPosition3DTweenProperty : NamedTweenProperty<Vector3>
{
    public AnchoredPosition3DTweenProperty(Vector3 endValue, bool isRelative = false)
        : base("anchoredPosition3D", endValue, isRelative, (a, b) => a + b, Vector3.LerpUnclamped)
    {
    }
}

/// <summary>A RectTransform's offsetMin, or offsetMax with useMax.</summary>
public class OffsetTweenProperty : NamedTweenProperty<Vector2>
{
    public OffsetTweenProperty(Vector2 endValue, bool isRelative = false, bool useMax = false)
        : base(useMax ? "offsetMax" : "offsetMin", endValue, isRelative, (a, b) => a + b, Vector2.LerpUnclamped)
    {
    }
}

public class PivotTweenProperty : NamedTweenProperty<Vector2>
{
    public PivotTweenProperty(Vector2 endValue, bool isRelative = false)
        : base("pivot", endValue, isRelative, (a, b) => a + b, Vector2.LerpUnclamped)
    {
    }
}

/// <summary>World rotation as Euler angles; an absolute end is reached the short way round.</summary>
internal sealed class EulerAnglesTweenProperty : NamedTweenProperty<Vector3>
{
    public EulerAnglesTweenProperty(Vector3 endValue, bool isRelative)
        : base("eulerAngles", endValue, isRelative, (a, b) => a + b, Vector3.LerpUnclamped)
    {
    }

    public override void prepareForUse()
    {
        base.prepareForUse();
        if (!_isRelative)
        {
            _startValue = new Vector3(
                _endValue.x - Mathf.DeltaAngle(_startValue.x, _endValue.x),
                _endValue.y - Mathf.DeltaAngle(_startValue.y, _endValue.y),
                _endValue.z - Mathf.DeltaAngle(_startValue.z, _endValue.z));
        }
    }
}

/// <summary>World rotation, spherically interpolated; a relative end is turned on top of the start.</summary>
internal sealed class RotationTweenProperty : NamedTweenProperty<Quaternion>
{
    public RotationTweenProperty(Quaternion endValue, bool isRelative)
        : base("rotation", endValue, isRelative, (a, b) => a * b, Quaternion.SlerpUnclamped)
    {
    }
}

/// <summary>World position along a spline.</summary>
internal sealed class PositionPathTweenProperty : AbstractTweenProperty
{
    private readonly GoSpline _path;
    private Transform _target;
    private Vector3 _offset;

    public PositionPathTweenProperty(GoSpline path, bool isRelative)
        : base(isRelative)
    {
        _path = path;
    }

    public override bool validateTarget(object target)
    {
        _target = target as Transform;
        return _target != null;
    }

    public override void prepareForUse()
    {
        _offset = _isRelative ? _target.position : Vector3.zero;
    }

    public override void tick(float totalElapsedTime)
    {
        float easedValue = _easeFunction(totalElapsedTime, 0f, 1f, _ownerTween.duration);
        if (_ownerTween.isFrom) easedValue = 1f - easedValue;
        _target.position = _offset + _path.getPointOnPath(easedValue);
    }
}
