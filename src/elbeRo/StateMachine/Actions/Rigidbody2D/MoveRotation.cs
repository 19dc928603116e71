/*
 * Rotates the Rigidbody2D to a target angle via MoveRotation on the first state update after
 * entry, or on every update while everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Move Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MoveRotation.html")]
    /// <summary>
    /// Moves the rigidbody's rotation.
    /// </summary>
    public sealed class MoveRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter rotation;
      
        [SerializeField]
        private bool everyFrame;
      
        /// <summary>
        /// Reset in OnStateEnter. After the first update it blocks further calls unless everyFrame
        /// is true.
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
                // Marked before the body check, so a missing body on the first update still uses
                // up the one-shot rotation.
                wasExecuted = true;

                if (Rigidbody2D)
                {
                    // The FloatParameter converts implicitly to the angle passed to MoveRotation.
                    Rigidbody2D.MoveRotation(rotation);
                }
            }
        }
    }
}
