using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a button is held down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Button Held Down")]
  public sealed class IsButtonHeldDown : SerializedCondition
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
      // GetButton stays true every frame the button is held; a button name not set up in the Input
      // Manager throws ArgumentException.
      return UnityEngine.Input.GetButton( buttonName ).Equals( isDown );
    }
  }
}
