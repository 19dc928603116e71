using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has exit a collision.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnCollisionExit2D")]
  public sealed class OnCollisionExit2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object's</see> collider has exit collision.
    /// </summary>
    private bool hasCollision2D = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a 2D collision that ended during an earlier visit cannot satisfy
      // the condition at once.
      hasCollision2D = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onCollisionExit += HandleCollision2DEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onCollisionExit -= HandleCollision2DEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return hasCollision2D;
    }

    /// <summary>
    /// Condition is true if OnCollisionExit2D is called.
    /// </summary>
    /// <param name="collision">Collision data for the 2D collider.</param>
    private void HandleCollision2DEvent( Collision2D collision )
    {
      // Latches: one 2D exit event keeps the condition true until the next entry.
      hasCollision2D = true;
    }
  }
}
