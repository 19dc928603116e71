using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Adds a force to the rigidbody at a given position.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.AddForceAtPosition.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddForceAtPosition.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddForceAtPosition")]
	public sealed class AddForceAtPosition : AbstractRigidbodyAction
	{
		/// <summary>
		/// The direction and strenght of the force.
		/// </summary>
		[SerializeField]
		private Vector3Parameter force;

		/// <summary>
		/// The position the force is applied from, expressed in world space.
		/// </summary>
		[SerializeField]
		private Vector3Parameter position;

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
        /// Flag indicating that <see cref="AddForceAtPosition"/> was already executed.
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

            // Runs in the physics step. With everyFrame the force is re-applied every step rather
            // than once.
            if(this.wasExecuted == false || everyFrame == true)
            {
                this.wasExecuted = true;

                // Force and position are both in world space. A position away from the centre of
                // mass also produces torque, so the body both moves and spins. A missing body on
                // the first step uses up the one-shot until the state is entered again.
                if(this.Rigidbody)
                    this.Rigidbody.AddForceAtPosition(force, position, forceMode);
            }                
        }
    }
}
