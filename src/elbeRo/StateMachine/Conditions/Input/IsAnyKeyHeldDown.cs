using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input any keyboard or mouse key pressed.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Any Key Held Down")]
  public sealed class IsAnyKeyHeldDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing any key status.
    /// </summary>
    [SerializeField]
    private bool anyKey = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // anyKey stays true every frame any key or mouse button is held; false here matches frames
      // with nothing pressed.
      return UnityEngine.Input.anyKey.Equals( anyKey );
    }
  }
}
