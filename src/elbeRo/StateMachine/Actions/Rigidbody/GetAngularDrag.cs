using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Gets the angular drag of the rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-angularDrag.html">


	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-angularDrag.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Angular Drag")]
	public sealed class GetAngularDrag : AbstractRigidbodyAction
	{
		/// <summary>
		/// The angular drag of the rigidbody.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter angularDrag;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Read once on entry, so the parameter keeps this snapshot even if the drag changes
            // later in the state. With no body the parameter keeps whatever value it held before.
            if(this.Rigidbody)
                angularDrag.Value = this.Rigidbody.angularDrag;
        }
    }
}
