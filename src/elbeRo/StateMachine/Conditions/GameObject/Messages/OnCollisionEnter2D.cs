using elbeRo.Physics;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject.Messages
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.GameObject">Game Object's</see> 
  /// <see cref="UnityEngine.Collider2D">2D Collider</see> has entered a collision.
  /// </summary>
  [AddComponentMenu("GameObject/Messages/GameObject: OnCollisionEnter2D")]
  public sealed class OnCollisionEnter2D : AbstractGameObjectCondition
  {
    /// <summary>
    /// Whether or not the <see cref="UnityEngine.GameObject">Game Object</see> has entered collision.
    /// </summary>
    private bool hasCollision2D = false;

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      // Cleared on every entry so a 2D collision from an earlier visit to this state cannot
      // satisfy the condition at once.
      hasCollision2D = false;

      if( GameObject )
      {
        // With no game object nothing is subscribed, so Validate stays false for the whole state.
        Collider2DEventListener.Get( GameObject ).onCollisionEnter += HandleCollision2DEvent;
      }
    }

    /// <inheritdoc/>
    public override void OnStateExit()
    {
      if( GameObject )
      {
        // Removing the handler keeps repeated entries from stacking duplicate subscriptions on the
        // listener.
        Collider2DEventListener.Get( GameObject ).onCollisionEnter -= HandleCollision2DEvent;
      }

      base.OnStateExit();
    }

    /// <inheritdoc/>
    public override bool Validate()
    {
      return hasCollision2D;
    }

    /// <summary>
    /// Condition is true if OnCollisionEnter2D is called.
    /// </summary>
    /// <param name="collision">Collision data for the 2D collider.</param>
    private void HandleCollision2DEvent( Collision2D collision )
    {
      // Latches: stays true after the 2D contact ends, until the next entry clears it.
      hasCollision2D = true;
    }
  }
}
