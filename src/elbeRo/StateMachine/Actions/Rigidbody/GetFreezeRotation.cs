using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Controls whether physics will change the rotation of the object.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-freezeRotation.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-freezeRotation.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Freeze Rotation")]
    public sealed class GetFreezeRotation : AbstractRigidbodyAction
	{
		/// <summary>
		/// Controls whether physics will change the rotation of the object.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private BoolParameter freezeRotation = true;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Read once on entry, so later changes to the setting during the state are not seen.
            // With no body the parameter keeps its previous value.
            if(this.Rigidbody)
                freezeRotation.Value = this.Rigidbody.freezeRotation;
        }
    }
}
