using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider">Collider</see> has entered a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerEnter")]
  public sealed class OnTriggerEnter : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is entered.
    /// </summary>
    private bool isTriggerEntered = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a trigger entered during an earlier visit cannot satisfy the
      // condition at once.
      isTriggerEntered = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        ColliderEventListener.Get( GameObject ).onTriggerEnter += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        ColliderEventListener.Get( GameObject ).onTriggerEnter -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerEntered;
    }

    /// <summary>
    /// Condition is true if OnTriggerEnter is called.
    /// </summary>
    /// <param name="otherCollider">The collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider otherCollider )
    {
      // Latches: stays true after the other collider leaves, until the next entry clears it.
      isTriggerEntered = true;
    }
  }
}
