using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Controls whether physics affects the rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-isKinematic.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-isKinematic.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Is Kinematic")]
	public sealed class GetIsKinematic : AbstractRigidbodyAction
	{
		/// <summary>
		/// Controls whether physics affects the rigidbody.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private BoolParameter isKinematic = true;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // True means forces and collisions no longer move the body. Read once on entry. With
            // no body the parameter keeps its previous value.
            if(this.Rigidbody)
                isKinematic.Value = this.Rigidbody.isKinematic;
        }
    }
}
