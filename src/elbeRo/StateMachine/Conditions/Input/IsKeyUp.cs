using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a key is up.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Key Up")]
  public sealed class IsKeyUp : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the name of the key.
    /// </summary>
    [SerializeField]
    private StringParameter keyName = null;

    /// <summary>
    /// Serialized field for storing the is up.
    /// </summary>
    [SerializeField]
    private bool isUp = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // GetKeyUp is true only in the frame the key is released; an unknown key name throws
      // ArgumentException.
      return UnityEngine.Input.GetKeyUp( keyName ).Equals( isUp );
    }
  }
}
