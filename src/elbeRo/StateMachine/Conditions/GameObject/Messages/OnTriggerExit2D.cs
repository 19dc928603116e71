using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has exit a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerExit2D")]
  public sealed class OnTriggerExit2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is exit.
    /// </summary>
    private bool isTriggerExit = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a 2D trigger exit from an earlier visit cannot satisfy the
      // condition at once.
      isTriggerExit = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onTriggerExit += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onTriggerExit -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerExit;
    }

    /// <summary>
    /// Condition is true if OnTriggerExit2D is called.
    /// </summary>
    /// <param name="otherCollider2D">The 2D collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider2D otherCollider2D )
    {
      // Latches: one 2D trigger exit keeps the condition true until the next entry.
      isTriggerExit = true;
    }
  }
}
