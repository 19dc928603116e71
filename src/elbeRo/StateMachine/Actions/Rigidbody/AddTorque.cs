using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Adds a torque to the rigidbody.
    /// </summary>
    /// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.AddTorque.html"/>
    
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddTorque.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddTorque")]
    public sealed class AddTorque : AbstractRigidbodyAction
    {
        /// <summary>
        /// The axis and strenght of the torque.
        /// </summary>
        [SerializeField]
        private Vector3Parameter torque;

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
        /// Flag indicating that <see cref="AddTorque"/> was already executed.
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

            // Runs in the physics step. With everyFrame the torque is added every step and spin
            // keeps building until angular drag or the maximum angular velocity limits it.
            if(this.wasExecuted == false || everyFrame == true)
            {
                this.wasExecuted = true;

                // The torque is in world space: its direction is the spin axis and its length the
                // strength. A missing body on the first step uses up the one-shot without applying
                // anything.
                if(this.Rigidbody)
                    this.Rigidbody.AddTorque(torque, forceMode);
            }                
        }
    }
}
