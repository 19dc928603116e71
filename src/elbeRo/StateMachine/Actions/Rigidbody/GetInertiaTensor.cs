using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The diagonal inertia tensor of mass relative to the center of mass.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensor.html">

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensor.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Inertia Tensor")]
    public sealed class GetInertiaTensor : AbstractRigidbodyAction
	{
		/// <summary>
		/// The diagonal inertia tensor of mass relative to the center of mass.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter inertiaTensor;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The three components are the diagonal in the frame given by inertiaTensorRotation,
            // so both are needed to describe the full tensor. Read once on entry. With no body
            // nothing is written.
            if(this.Rigidbody)
                inertiaTensor.Value = this.Rigidbody.inertiaTensor;
        }
    }
}
