namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// The value types a state-machine parameter can hold.
    /// </summary>
    public enum ParameterType
    {
        Float,
        Int,
        Bool,
        Trigger,
        String,
        Vector2,
        Vector3,
        Quaternion,
        Color,
        Object,
        GameObject,
        Instance
    }
}
