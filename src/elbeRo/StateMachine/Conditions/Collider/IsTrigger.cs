using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider
{
  /// <summary>
  /// Condition for checking if a the condition's <see cref="UnityEngine.Collider">collider</see> is set to be a trigger.
  /// </summary>
  [AddComponentMenu("Collider/Collider: Is Trigger")]
  public sealed class IsTrigger : AbstractColliderCondition
  {
    /// <summary>
    /// Serialized field for storing the is trigger.
    /// </summary>
    [SerializeField]
    private bool isTrigger = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // With no collider this is false for both settings; isTrigger false matches only an existing
      // collider that is not a trigger.
      return Collider && Collider.isTrigger.Equals( isTrigger );
    }
  }
}
