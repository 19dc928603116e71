using UnityEngine;


namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Reset the inertia tensor and rotation.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbod.ResetInertiaTensor.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.ResetInertiaTensor.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: ResetInertiaTensor")]
	public sealed class ResetInertiaTensor : AbstractRigidbodyAction
	{
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Recomputes the tensor and its rotation from the attached colliders, discarding any
            // values assigned earlier. Runs once per entry.
            if(this.Rigidbody)
                this.Rigidbody.ResetInertiaTensor();
        }
    }
}
