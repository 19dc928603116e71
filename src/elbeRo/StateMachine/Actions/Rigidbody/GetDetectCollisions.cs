using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Should collision detection be enabled.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-detectCollisions.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-detectCollisions.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Detect Collisions")]
	public sealed class GetDetectCollisions : AbstractRigidbodyAction
	{
		/// <summary>
		/// Whether collision detection is enabled.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private BoolParameter detectCollisions = true;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Read once on entry, so later toggles of collision detection during the state are not
            // reflected. With no body the parameter keeps its previous value.
            if(this.Rigidbody)
                detectCollisions.Value = this.Rigidbody.detectCollisions;
        }
    }
}
