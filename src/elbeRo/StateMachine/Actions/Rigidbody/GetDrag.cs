using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The drag of the object.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-drag.html">

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-drag.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Drag")]
	public sealed class GetDrag : AbstractRigidbodyAction
	{
		/// <summary>
		/// Getting the drag.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter drag;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // This is linear drag, not angular drag. Read once on entry. With no body the
            // parameter keeps its previous value.
            if(this.Rigidbody)
                drag.Value = this.Rigidbody.drag;
        }
    }
}
