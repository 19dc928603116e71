using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a button is down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Button Down")]
  public sealed class IsButtonDown : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the name of the button.
    /// </summary>
    [SerializeField]
    private StringParameter buttonName = null;

    /// <summary>
    /// Serialized field for storing the is down.
    /// </summary>
    [SerializeField]
    private bool isDown = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // GetButtonDown is true only in the press frame; a button name not set up in the Input
      // Manager throws ArgumentException.
      return UnityEngine.Input.GetButtonDown( buttonName ).Equals( isDown );
    }
  }
}
