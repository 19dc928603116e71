using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a mouse button is down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is MouseButton Down")]
  public sealed class IsMouseButtonDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the index of the mouse button.
    /// </summary>
    [SerializeField]
    private IntParameter button = null;

    /// <summary>
    /// Serialized field for storing the is down.
    /// </summary>
    [SerializeField]
    private bool isDown = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Index 0 is the left, 1 the right and 2 the middle mouse button; true only in the press
      // frame.
      return UnityEngine.Input.GetMouseButtonDown( button ).Equals( isDown );
    }
  }
}
