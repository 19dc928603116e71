/*
 * Spins the Rigidbody2D by adding a scalar torque in the state's fixed update; the wasExecuted
 * flag limits this to the first fixed step after each entry, unless everyFrame keeps it firing on
 * every step.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Apply a torque at the rigidbody2D's center of mass.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: AddTorque")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.AddTorque.html")]
    public sealed class AddTorque : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter torque;

        [SerializeField]
        [Tooltip("The method used to apply the force to its targets.")]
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

            // Example: with everyFrame off, entry clears the flag, step one applies the torque and
            // sets it, and steps two onward skip.
            if (!wasExecuted || everyFrame)
            {
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    Rigidbody2D.AddTorque(torque, forceMode);
                }
            }
        }
    }
}
