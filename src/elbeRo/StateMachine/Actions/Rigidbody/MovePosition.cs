using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Moves the kinematic Rigidbody towards position.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbod.MovePosition.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MovePosition.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Move Position")]
	public sealed class MovePosition : AbstractRigidbodyAction
	{
		/// <summary>
		/// Sets the position to move towards.
		/// </summary>
		[SerializeField]
		private Vector3Parameter position;

		/// <summary>
		/// Not advisable to leave a kinematic rigidbody in a moved state, 
        /// always set it back to kinematic afterwards.
		/// </summary>
		[SerializeField]
		private bool everyFrame = false;

        /// <summary>
        /// Flag indicating that <see cref="MovePosition"/> was already executed.
        /// </summary>
        private bool wasExecuted = false;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Re-arms the one-shot so each entry into the state sends the move once more.
            this.wasExecuted = false;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during update.
        /// </summary>
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Runs in the frame update, not the physics step. With everyFrame a new target is sent
            // every frame, and the move itself is carried out by the next physics step.
            if(this.wasExecuted == false || this.everyFrame == true)
            {
                this.wasExecuted = true;

                // The target is read from the parameter on each call, so changing it while
                // everyFrame is on redirects the body. A missing body on the first frame uses up
                // the one-shot.
                if(this.Rigidbody)
                    this.Rigidbody.MovePosition(position);
            }                
        }
    }
}
