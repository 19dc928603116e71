using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Applies force to the rigidbody relative to its coordinate system.
    /// </summary>
    
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddRelativeForce.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddRelativeForce")]
    public sealed class AddRelativeForce : AbstractRigidbodyAction
    {
        /// <summary>
        /// Force to apply in the Local Space of the rigidbody and that the force should not vary at runtime.
        /// </summary>
        [SerializeField]
        private Vector3Parameter force;

        /// <summary>
        /// The method used to apply the force to its targets.
        /// </summary>
        [SerializeField]
        [Tooltip("The method used to apply the force to its targets.")]
        private ForceMode forceMode;

        /// <summary>
        /// Perform the action every frame or just once.
        /// </summary>
        [SerializeField]
        private bool everyFrame = false;

        /// <summary>
        /// Flag indicating that <see cref="AddRelativeForce"/> was already executed.
        /// </summary>
        private bool wasExecuted = false;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Re-arms the one-shot for each entry into the state.
            this.wasExecuted = false;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during physics update.
        /// </summary>
        public override void OnStateFixedUpdated()
        {
            base.OnStateFixedUpdated();

            // Runs in the physics step. With everyFrame the force is added every step.
            if(this.wasExecuted == false || everyFrame == true)
            {
                this.wasExecuted = true;

                // The force is taken in the body's local axes, so (0,0,5) always pushes along the
                // body's own forward axis whichever way it faces. A missing body on the first step
                // uses up the one-shot without applying anything.
                if(this.Rigidbody)
                    this.Rigidbody.AddRelativeForce(force, forceMode);
            }
        }
    }
}
