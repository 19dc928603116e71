using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Reset the center of mass of the rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbod.ResetCenterOfMass.html">
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.ResetCenterOfMass.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: ResetCenterOfMass")]
    public sealed class ResetCenterOfMass : AbstractRigidbodyAction
	{
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Recomputes the centre of mass from the attached colliders, discarding any value
            // assigned earlier. Runs once per entry into the state.
            if(this.Rigidbody)
                this.Rigidbody.ResetCenterOfMass();
        }
	}
}
