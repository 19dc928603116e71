using System;
using System.Xml.Serialization;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Controls which degrees of freedom are allowed for the simulation of this Rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-constraints.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-constraints.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Constraints")]
	public sealed class GetConstraints : AbstractRigidbodyAction
	{
		/// <summary>
		/// Controls which degrees of freedom are allowed for the simulation of this Rigidbody.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter constraints;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The constraints are flags, so a combination such as FreezePositionX with
            // FreezeRotationY is stored as one value. Read once on entry. With no body the
            // parameter keeps its previous value.
            if(this.Rigidbody)
                constraints.Value = this.Rigidbody.constraints;
        }
    }
}
