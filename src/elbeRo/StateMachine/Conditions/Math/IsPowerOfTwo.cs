using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Math
{
  /// <summary>
  /// Condition for testing whether a given int is power of two.
  /// </summary>
  [AddComponentMenu("Math/Math: IsPowerOfTwo")]
  public sealed class IsPowerOfTwo : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the value.
    /// </summary>
    [SerializeField]
    private IntParameter value = null;

    /// <summary>
    /// Serialized field for storing the is power of two is hard coded or not.
    /// </summary>
    [SerializeField]
    private bool isPowerOfTwo = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Mathf.IsPowerOfTwo gives true for 8 and false for 6, so with isPowerOfTwo false a value of
      // 6 passes and 8 fails.
      return UnityEngine.Mathf.IsPowerOfTwo( value ).Equals( isPowerOfTwo );
    }
  }
}
