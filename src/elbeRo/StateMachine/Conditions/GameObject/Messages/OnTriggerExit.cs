using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider">Collider</see> has exit a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerExit")]
  public sealed class OnTriggerExit : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is exit.
    /// </summary>
    private bool isTriggerExit = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a trigger exit from an earlier visit cannot satisfy the
      // condition at once.
      isTriggerExit = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        ColliderEventListener.Get( GameObject ).onTriggerExit += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        ColliderEventListener.Get( GameObject ).onTriggerExit -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerExit;
    }

    /// <summary>
    /// Condition is true if OnTriggerExit is called.
    /// </summary>
    /// <param name="otherCollider">The collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider otherCollider )
    {
      // Latches: one trigger exit keeps the condition true until the next entry.
      isTriggerExit = true;
    }
  }
}
