using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a key is down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Key Down")]
  public sealed class IsKeyDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the name of the key.
    /// </summary>
    [SerializeField]
    private StringParameter keyName = null;

    /// <summary>
    /// Serialized field for storing the is down.
    /// </summary>
    [SerializeField]
    private bool isDown = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // GetKeyDown is true only in the frame the key is pressed; an unknown key name throws
      // ArgumentException.
      return UnityEngine.Input.GetKeyDown( keyName ).Equals( isDown );
    }
  }
}
