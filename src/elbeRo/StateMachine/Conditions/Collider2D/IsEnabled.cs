using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider2D
{
  /// <summary>
  /// Condition for testing whether a target <see cref="UnityEngine.Collider2D">2D collider</see> is enabled.
  /// </summary>
  [AddComponentMenu("Collider2D/Collider2D: Is Enabled")]
  public sealed class IsEnabled : AbstractCollider2DCondition
  {
    /// <summary>
    /// Serialized field for storing the is enabled.
    /// </summary>
    [SerializeField]
    private bool isEnabled = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // A missing or destroyed 2D collider gives false even when isEnabled is false, so false
      // matches only an existing disabled one.
      return Collider2D && Collider2D.enabled.Equals( isEnabled );
    }
  }
}
