using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has stay within a collision.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnCollision2DStay")]
  public sealed class OnCollisionStay2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> has stay within collision.
    /// </summary>
    private bool hasCollision2D = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so 2D contact from an earlier visit to this state cannot satisfy
      // the condition at once.
      hasCollision2D = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onCollisionStay += HandleCollision2DEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onCollisionStay -= HandleCollision2DEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return hasCollision2D;
    }

    /// <summary>
    /// Condition is true if OnCollisionStay2D is called.
    /// </summary>
    /// <param name="collision">Collision data for the 2D collider.</param>
    private void HandleCollision2DEvent( Collision2D collision )
    {
      // Latches: a single 2D stay event is enough, and the flag remains true after contact ends.
      hasCollision2D = true;
    }
  }
}
