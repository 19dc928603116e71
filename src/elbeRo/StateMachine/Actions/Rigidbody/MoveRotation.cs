using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Mark the Rigidbody to move toward the specified rotation.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbod.MoveRotation.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MoveRotation.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Move Rotation")]
	public sealed class MoveRotation : AbstractRigidbodyAction
	{
		/// <summary>
		/// Set the new rotation of the Rigidbody.
		/// </summary>
		[SerializeField]
		private QuaternionParameter rotation;

		/// <summary>
		/// Not advisable to leave a kinematic rigidbody in a moved state, 
        /// always set it back to kinematic afterwards.
		/// </summary>
		[SerializeField]
		private bool everyFrame = false;

        /// <summary>
        /// Flag indicating that <see cref="MoveRotation"/> was already executed.
        /// </summary>
        private bool wasExecuted = false;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Re-arms the one-shot so each entry into the state sends the rotation once more.
            this.wasExecuted = false;
        }

		/// <summary>
		/// Called by the <see cref="StateMachine"/> every frame during update.
		/// </summary>
		public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Runs in the frame update, not the physics step. With everyFrame a new target
            // rotation is sent every frame, and the turn is carried out by the next physics step.
            if(this.wasExecuted == false || this.everyFrame == true)
            {
                this.wasExecuted = true;

                // The rotation is read from the parameter on each call, so changing it while
                // everyFrame is on redirects the body. A missing body on the first frame uses up
                // the one-shot.
                if(this.Rigidbody)
                    this.Rigidbody.MoveRotation(rotation);
            }                
        }
    }
}
