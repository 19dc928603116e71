// Stands in for GoKit's AbstractTweenProperty: one value of a tween's target, read at the start
// (prepareForUse) and set on every step (tick); plus the shared base of the properties that
// reach their value through a property name.
using System;

public abstract class AbstractTweenProperty
{
    protected bool _isRelative;
    protected GoTween _ownerTween;

    /// <summary>(time, start, change, duration) => value, for the owner's ease type.</summary>
    protected Func<float, float, float, float, float> _easeFunction;

    protected AbstractTweenProperty(bool isRelative = false)
    {
        _isRelative = isRelative;
    }

    /// <summary>False when the property cannot work on the target.</summary>
    public virtual bool validateTarget(object target)
    {
        return true;
    }

    /// <summary>Reads the start and end values from the target.</summary>
    public abstract void prepareForUse();

    /// <summary>Sets the target's value for the given time inside one iteration.</summary>
    public abstract void tick(float totalElapsedTime);

    internal void init(GoTween owner)
    {
        _ownerTween = owner;
        _easeFunction = GoTweenUtils.easeFunctionForType(owner.easeType);
    }
}

/// <summary>A value of type T reached through the target's property of the given name.</summary>
public abstract class NamedTweenProperty<T> : AbstractTweenProperty, IGenericProperty
{
    private readonly Func<T, T, T> _add;
    private readonly Func<T, T, float, T> _lerp;
    private Action<T> _setter;
    private Func<T> _getter;

    protected T _originalEndValue;
    protected T _startValue;
    protected T _endValue;

    public string propertyName { get; private set; }

    protected NamedTweenProperty(string propertyName, T endValue, bool isRelative, Func<T, T, T> add, Func<T, T, float, T> lerp)
        : base(isRelative)
    {
        this.propertyName = propertyName;
        _originalEndValue = endValue;
        _add = add;
        _lerp = lerp;
    }

    public override bool validateTarget(object target)
    {
        _setter = GoTweenUtils.setterForProperty<Action<T>>(target, propertyName);
        _getter = GoTweenUtils.getterForProperty<Func<T>>(target, propertyName);
        return _setter != null && _getter != null;
    }

    public override void prepareForUse()
    {
        // A relative end value is an offset from the current value; a from tween swaps the ends.
        T current = _getter();
        _startValue = current;
        _endValue = _isRelative ? _add(current, _originalEndValue) : _originalEndValue;
        if (_ownerTween.isFrom)
        {
            _startValue = _endValue;
            _endValue = current;
        }
    }

    public override void tick(float totalElapsedTime)
    {
        float easedValue = _easeFunction(totalElapsedTime, 0f, 1f, _ownerTween.duration);
        _setter(_lerp(_startValue, _endValue, easedValue));
    }
}
