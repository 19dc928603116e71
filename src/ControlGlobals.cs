/// <summary>
/// The control tunings kept by ConfigGlobals, in the order of ConfigGlobals.controlKeys. Reset
/// names no tuning: GlobalsChangedEvent carries it when all of them went back to their defaults.
/// </summary>
public enum ControlGlobals
{
    SwipeLength,
    SwipePower,
    AirForce,
    AirDrag,
    WaterForce,
    WaterDrag,
    ForceModifier,
    Scheme,
    Quality,
    JointDamping,
    JointSpring,
    JointMaxForce,
    BuffsAirTimeRange,
    BuffsAirTimeMultiplier,
    BuffsSpeedRange,
    BuffsSpeedMultiplier,
    Reset
}
