using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The rotation of the inertia tensor.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensorRotation.html">

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensorRotation.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Inertia Tensor Rotation")]
	public sealed class GetInertiaTensorRotation : AbstractRigidbodyAction
	{	
		/// <summary>
		/// The rotation of the inertia tensor.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter inertiaTensorRotation;
	    
        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The rotation gives the axes in which the inertia tensor is diagonal; pair it with
            // GetInertiaTensor. Read once on entry. With no body nothing is written.
            if(this.Rigidbody)
                inertiaTensorRotation.Value = this.Rigidbody.inertiaTensorRotation;
        }
    }
}
