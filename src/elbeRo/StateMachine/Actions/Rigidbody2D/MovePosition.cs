/*
 * Moves the Rigidbody2D toward a target position through the physics step rather than by
 * teleporting. The move happens once per state activation, or on every update when everyFrame is
 * set, and it is issued in OnStateUpdated, not on entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Move Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MovePosition.html")]
    /// <summary>
    /// Moves the rigidbody to position.
    /// </summary>
    public sealed class MovePosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Vector2Parameter position;

        [SerializeField]
        private bool everyFrame;
      
        /// <summary>
        /// Tracks whether the one-shot move has been issued for the current activation. It is
        /// cleared on entry, so re-entering the state moves again.
        /// </summary>
        private bool wasExecuted;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            wasExecuted = false;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if(!wasExecuted || everyFrame)
            {
                // Set before the body check, so if no body exists on the first update the single
                // move is consumed and not retried.
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    Rigidbody2D.MovePosition(position);
                }
            }
        }
    }
}
