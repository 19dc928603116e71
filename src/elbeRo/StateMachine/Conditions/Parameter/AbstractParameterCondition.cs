namespace elbeRo.StateMachine.Conditions.Parameter
{
  /// <summary>
  /// Base class for parameter conditions.
  /// </summary>
  public abstract class AbstractParameterCondition : SerializedCondition
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    protected AbstractParameterCondition()
    {
    }
  }
}
