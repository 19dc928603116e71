using System;

using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The angular velocity vector of the rigidbody measured in radians per second.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-angularVelocity.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-angularVelocity.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Angular Velocity")]
	public sealed class GetAngularVelocity : AbstractRigidbodyAction
	{
        /// <summary>
        /// The angular velocity of the rigidbody.
        /// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter angularVelocity;
		
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Snapshot taken once on entry, in radians per second about each world axis. With no
			// body the referenced parameter is left unchanged.
			if(this.Rigidbody)
                angularVelocity.Value = this.Rigidbody.angularVelocity;
        }
    }
}
