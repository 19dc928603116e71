/*
 * Applies a force at a world point to the Rigidbody2D during fixed updates, which can add spin as
 * well as movement; the first fixed step after entry always fires, later ones only with
 * everyFrame.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Apply a force at a given position in space.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: AddForceAtPosition")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.AddForceAtPosition.html")]
    public sealed class AddForceAtPosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter force;

        [SerializeField]
        private Parameters.Vector2Parameter position;

        [Tooltip("The method used to apply the force to its targets.")]
        [SerializeField]
        private ForceMode2D forceMode;
        
        [SerializeField]
        private bool everyFrame;
        
        /// <summary>
        /// Cleared by OnStateEnter; after the first fixed step it blocks repeats, so re-entering
        /// the state applies the force once more.
        /// </summary>
        private bool wasExecuted;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            wasExecuted = false;
        }
        public override void OnStateFixedUpdated()
        {
            base.OnStateFixedUpdated();

            if (!wasExecuted || everyFrame)
            {
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    Rigidbody2D.AddForceAtPosition(force, position, forceMode);
                }
            }
        }
    }
}
