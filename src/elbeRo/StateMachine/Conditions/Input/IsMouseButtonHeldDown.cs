using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a mouse button is held down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is MouseButton Held Down")]
  public sealed class IsMouseButtonHeldDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the index of the mouse button.
    /// </summary>
    [SerializeField]
    private IntParameter index = null;

    /// <summary>
    /// Serialized field for storing the is down.
    /// </summary>
    [SerializeField]
    private bool isDown = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Index 0 is the left, 1 the right and 2 the middle mouse button; true every frame the
      // button stays held.
      return UnityEngine.Input.GetMouseButton( index ).Equals( isDown );
    }
  }
}
