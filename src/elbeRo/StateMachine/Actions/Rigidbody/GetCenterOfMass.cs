using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The BODY flag is used to read back the center of mass as a local offset to GameObject.transform.position.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-centerOfMass.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-centerOfMass.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Center Of Mass")]
	public sealed class GetCenterOfMass : AbstractRigidbodyAction
	{
		/// <summary>
		/// The center of mass of the rigidbody relative to the GameObject.transform.position.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter centerOfMass;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The value is a local offset from the transform; for a world point use
            // GetWorldCenterOfMass. Read once on entry. With no body the parameter keeps its
            // previous value.
            if(this.Rigidbody)
                centerOfMass.Value = this.Rigidbody.centerOfMass;
        }
    }
}
