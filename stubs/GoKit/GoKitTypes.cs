// Stands in for GoKit's enums (GoEaseType, GoLoopType, GoUpdateType, GoLookAtType, GoTweenState)
// and its IGenericProperty interface: the members the game's scripts use.

/// <summary>The easing curves. Linear is the default (a serialized field left at 0).</summary>
public enum GoEaseType
{
    Linear,
    SineIn,
    SineOut,
    SineInOut,
    QuadIn,
    QuadOut,
    QuadInOut,
    ExpoIn,
    ExpoOut,
    ExpoInOut,
    BackIn,
    BackOut,
    BackInOut,
    /// <summary>Swings out to the end value and settles back to the start.</summary>
    Punch
}

/// <summary>How an iteration after the first one runs.</summary>
public enum GoLoopType
{
    RestartFromBeginning,
    /// <summary>Every second iteration runs backwards.</summary>
    PingPong
}

/// <summary>Which frame phase and clock drive a tween.</summary>
public enum GoUpdateType
{
    Update,
    LateUpdate,
    FixedUpdate,
    /// <summary>In Update, with unscaled time: runs on while Time.timeScale is 0.</summary>
    TimeScaleIndependentUpdate
}

/// <summary>Where a tween along a path looks. Only None is used.</summary>
public enum GoLookAtType
{
    None
}

public enum GoTweenState
{
    Running,
    Paused,
    Complete,
    Destroyed
}

/// <summary>A tween property that reaches its value on the target by a property name.</summary>
public interface IGenericProperty
{
    string propertyName { get; }
}
