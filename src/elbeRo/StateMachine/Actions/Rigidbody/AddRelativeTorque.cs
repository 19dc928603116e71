using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Applies torque to the rigidbody relative to its coordinate system.
    /// </summary>
    
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddRelativeTorque.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddRelativeTorque")]
    public sealed class AddRelativeTorque : AbstractRigidbodyAction
    {
        /// <summary>
        /// Torque to apply in the Local Space of the rigidbody.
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
        /// Flag indicating that <see cref="AddRelativeTorque"/> was already executed.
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
            // builds up, limited by the body's maximum angular velocity.
            if(this.wasExecuted == false || everyFrame == true)
            {
                this.wasExecuted = true;

                // The torque axis is in the body's local space. A missing body on the first step
                // uses up the one-shot without applying anything.
                if(this.Rigidbody)
                    this.Rigidbody.AddRelativeTorque(torque, forceMode);
            }
        }
    }
}
