/*
 * Pushes the action's Rigidbody2D with a force in the state's fixed update rather than on entry:
 * once per state entry by default, or on every fixed step when everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Apply a force to a Rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: AddForce")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.AddForce.html")]
    public sealed class AddForce : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter force;

        [Tooltip("The method used to apply the force to its targets.")]
        [SerializeField]
        private ForceMode2D forceMode;

        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// Reset on entry and set on the first fixed step even if no body was found, so a missing
        /// body is not retried later unless everyFrame is on.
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
                    Rigidbody2D.AddForce(force, forceMode);
                }
            }
        }
    }
}
