using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider">Collider</see> has entered a collision.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnCollisionEnter")]
  public sealed class OnCollisionEnter : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> has entered collision.
    /// </summary>
    private bool hasCollision = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a collision from an earlier visit to this state cannot satisfy
      // the condition at once.
      hasCollision = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        ColliderEventListener.Get( GameObject ).onCollisionEnter += HandleCollisionEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        ColliderEventListener.Get( GameObject ).onCollisionEnter -= HandleCollisionEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return hasCollision;
    }

    /// <summary>
    /// Condition is true if OnCollisionEnter is called.
    /// </summary>
    /// <param name="collision">Collision data for the collider.</param>
    private void HandleCollisionEvent( Collision collision )
    {
      // Latches: stays true after contact ends, until the next entry clears it.
      hasCollision = true;
    }
  }
}
