using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Parameter
{
  /// <summary>
  /// Condition for testing whether a boolean equals another boolean.
  /// </summary>
  [AddComponentMenu("Parameter/Compare Bool")]  
  public sealed class CompareBool : AbstractParameterCondition
  {
    /// <summary>
    /// Serialized field for storing the bool parameter.
    /// </summary>
    [SerializeField]
    private BoolParameter parameter = true;

    /// <summary>
    /// Serialized field for storing the bool boolean.
    /// </summary>
    [SerializeField]
    private BoolParameter equals = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      bool a = true;

      // Read as (parameter == true) == equals; with parameter false and equals false this gives
      // false == false, so the condition passes.
      return parameter.Value == a == equals.Value;
    }
  }
}
