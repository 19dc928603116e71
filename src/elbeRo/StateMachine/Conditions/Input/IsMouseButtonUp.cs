using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a mouse button is up.
  /// </summary>
  [AddComponentMenu("Input/Input: Is MouseButton Up")]
  public sealed class IsMouseButtonUp : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the index of the mouse button.
    /// </summary>
    [SerializeField]
    private IntParameter index = null;

    /// <summary>
    /// Serialized field for storing the is up.
    /// </summary>
    [SerializeField]
    private bool isUp = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Index 0 is the left, 1 the right and 2 the middle mouse button; true only in the release
      // frame.
      return UnityEngine.Input.GetMouseButtonUp( index ).Equals( isUp );
    }
  }
}
