using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Adds a Force to the rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.AddForce.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddForce.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddForce")]
	public sealed class AddForce : AbstractRigidbodyAction
	{
		/// <summary>
		/// The direction and strenght of the force.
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
        /// Flag indicating that <see cref="AddForce"/> was already executed.
        /// </summary>
        private bool wasExecuted = false;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Re-arms the one-shot so each entry into the state applies the force once more.
            this.wasExecuted = false;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during physics update.
        /// </summary>
        public override void OnStateFixedUpdated()
        {
            base.OnStateFixedUpdated();

            // Runs in the physics step. With everyFrame the force is added on every step. In Force
            // mode, (0,10,0) on a 2 kg body over a 0.02 s step adds 0.1 m/s of upward speed per
            // step.
            if(this.wasExecuted == false || everyFrame == true)
            {
                this.wasExecuted = true;

                // The flag is already set, so a missing or destroyed body on the first step is not
                // retried.
                if(this.Rigidbody)
                    this.Rigidbody.AddForce(force, forceMode);
            }
        }
    }
}
