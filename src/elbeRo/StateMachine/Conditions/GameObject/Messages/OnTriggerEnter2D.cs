using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has entered a trigger.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerEnter2D")]
  public sealed class OnTriggerEnter2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> collider's trigger is entered.
    /// </summary>
    private bool isTriggerEntered = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a 2D trigger entered during an earlier visit cannot satisfy the
      // condition at once.
      isTriggerEntered = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onTriggerEnter += HandleTriggerEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onTriggerEnter -= HandleTriggerEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return isTriggerEntered;
    }

    /// <summary>
    /// Condition is true if OnTriggerEnter2D is called.
    /// </summary>
    /// <param name="otherCollider2D">The 2D collider within the collider's trigger.</param>
    private void HandleTriggerEvent( UnityEngine.Collider2D otherCollider2D )
    {
      // Latches: stays true after the other 2D collider leaves, until the next entry clears it.
      isTriggerEntered = true;
    }
  }
}
