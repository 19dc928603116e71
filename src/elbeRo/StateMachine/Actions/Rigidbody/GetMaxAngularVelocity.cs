using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The maximal angular velocity of the rigidbody. (Default 7) range { 0, infinity }
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-maxAngularVelocity.html">


	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-maxAngularVelocity.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Max Angular Velocity")]
	public sealed class GetMaxAngularVelocity : AbstractRigidbodyAction
	{
		/// <summary>
		/// Return the maxAngularVelocity of the rigidbody.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter maxAngularVelocity;
        
        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The limit is in radians per second and caps the spin that torques can build up. Read
            // once on entry. With no body the parameter keeps its previous value.
            if(this.Rigidbody)
                maxAngularVelocity.Value = this.Rigidbody.maxAngularVelocity;
        }
    }
}
