using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider
{
  /// <summary>
  /// Condition for testing whether a target <see cref="UnityEngine.Collider">collider</see> is enabled.
  /// </summary>
  [AddComponentMenu("Collider/Collider: Is Enabled")]
  public sealed class IsEnabled : AbstractColliderCondition
  {
    /// <summary>
    /// Serialized field for storing the is enabled.
    /// </summary>
    [SerializeField]
    private bool isEnabled = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // A missing or destroyed collider gives false even when isEnabled is false, so false matches
      // only an existing disabled collider.
      return Collider && Collider.enabled.Equals( isEnabled );
    }
  }
}
