using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider2D
{
  /// <summary>
  /// Condition for checking if a the condition's <see cref="UnityEngine.Collider2D">2D collider</see> is set to be a trigger.
  /// </summary>
  [AddComponentMenu("Collider2D/Collider2D: Is Trigger")]
  public sealed class IsTrigger : AbstractCollider2DCondition
  {
    /// <summary>
    /// Serialized field for storing the is trigger.
    /// </summary>
    [SerializeField]
    private bool isTrigger = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // With no 2D collider this is false for both settings; isTrigger false matches only an
      // existing 2D collider that is not a trigger.
      return Collider2D && Collider2D.isTrigger.Equals( isTrigger );
    }
  }
}
