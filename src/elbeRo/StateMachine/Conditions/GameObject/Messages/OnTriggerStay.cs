using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider">Collider</see> has stay within a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerStay")]
  public sealed class OnTriggerStay : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is stay.
    /// </summary>
    private bool isTriggerStay = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so overlap from an earlier visit to this state cannot satisfy the
      // condition at once.
      isTriggerStay = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        ColliderEventListener.Get( GameObject ).onTriggerStay += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        ColliderEventListener.Get( GameObject ).onTriggerStay -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerStay;
    }

    /// <summary>
    /// Condition is true if OnTriggerStay is called.
    /// </summary>
    /// <param name="otherCollider">The collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider otherCollider )
    {
      // Latches: one stay event is enough, and the flag remains true after the overlap ends.
      isTriggerStay = true;
    }
  }
}
