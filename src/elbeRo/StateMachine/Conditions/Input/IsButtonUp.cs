using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a button is up.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Button Up")]
  public sealed class IsButtonUp : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the name of the button.
    /// </summary>
    [SerializeField]
    private StringParameter buttonName = null;

    /// <summary>
    /// Serialized field for storing the is up.
    /// </summary>
    [SerializeField]
    private bool isUp = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // GetButtonUp is true only in the release frame; a button name not set up in the Input
      // Manager throws ArgumentException.
      return UnityEngine.Input.GetButtonUp( buttonName ).Equals( isUp );
    }
  }
}
