using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Maximum velocity of a rigidbody when moving out of penetrating state.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-maxDepenetrationVelocity.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-maxDepenetrationVelocity.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Max Depenetration Velocity")]
	public sealed class GetMaxDepenetrationVelocity : AbstractRigidbodyAction
	{
		/// <summary>
		/// Maximum velocity of a rigidbody when moving out of penetrating state.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter maxDepenetrationVelocity;
	    
        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Caps the speed at which the body is pushed out of overlapping colliders. Read once
            // on entry. With no body the parameter keeps its previous value.
            if(this.Rigidbody)
                maxDepenetrationVelocity.Value = this.Rigidbody.maxDepenetrationVelocity;
        }
    }
}
