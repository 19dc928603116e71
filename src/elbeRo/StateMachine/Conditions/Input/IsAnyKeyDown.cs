using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input any keyboard or mouse key down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Any Key Down")]
  public sealed class IsAnyKeyDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing any key status.
    /// </summary>
    [SerializeField]
    private bool anyKeyDown = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // anyKeyDown is true only in the frame a key or mouse button is first pressed, so false here
      // passes almost every frame.
      return UnityEngine.Input.anyKeyDown.Equals( anyKeyDown );
    }
  }
}
