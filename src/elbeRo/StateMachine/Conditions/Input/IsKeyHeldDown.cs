using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Input
{
  /// <summary>
  /// Condition for checking if input a key is held down.
  /// </summary>
  [AddComponentMenu("Input/Input: Is Key Held Down")]
  public sealed class IsKeyHeldDown : SerializedCondition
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
      // GetKey stays true every frame the key is held; an unknown key name throws
      // ArgumentException, so names must match Unity's.
      return UnityEngine.Input.GetKey( keyName ).Equals( isDown );
    }
  }
}
