using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has stay within a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerStay2D")]
  public sealed class OnTriggerStay2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is stay.
    /// </summary>
    private bool isTriggerStay = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so 2D overlap from an earlier visit to this state cannot satisfy
      // the condition at once.
      isTriggerStay = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onTriggerStay += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onTriggerStay -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerStay;
    }

    /// <summary>
    /// Condition is true if OnTriggerStay2D is called.
    /// </summary>
    /// <param name="otherCollider2D">The 2D collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider2D otherCollider2D )
    {
      // Latches: one 2D stay event is enough, and the flag remains true after the overlap ends.
      isTriggerStay = true;
    }
  }
}
