/*
 * Like the world-space force action, but the vector is in the body's local coordinates: a force of
 * (1, 0) pushes along the body's own x axis whatever its rotation. Applied in fixed update, once
 * per entry or every step.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Apply a relative force to a Rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: AddRelativeForce")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.AddRelativeForce.html")]
    public sealed class AddRelativeForce : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter force;

        [Tooltip("The method used to apply the force to its targets.")]
        [SerializeField]
        private ForceMode2D forceMode;
        
        [SerializeField]
        private bool everyFrame;
        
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
                // Set before the body check, so the one allowed fixed step is used up even when no
                // Rigidbody2D exists.
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    Rigidbody2D.AddRelativeForce(force, forceMode);
                }
            }
        }
    }
}
