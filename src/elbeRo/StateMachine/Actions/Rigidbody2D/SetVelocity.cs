/*
 * Assigns a linear velocity from a Vector2Parameter to the Rigidbody2D on state entry. If
 * everyFrame is set, it assigns it again on each state update.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html")]
    /// <summary>
    /// The velocity vector of the rigidbody2D.
    /// </summary>
    public sealed class SetVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Vector2Parameter velocity;

        /// <summary>
        /// Enable to keep reapplying the velocity, so gravity and collisions only change it until
        /// the next update.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.velocity = velocity;
            }
        }
        
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if(everyFrame && Rigidbody2D)
            {
                // For example, (3, 0) moves the body three units per second to the right while the
                // value is held.
                Rigidbody2D.velocity = velocity;
            }
        }
    }
}
