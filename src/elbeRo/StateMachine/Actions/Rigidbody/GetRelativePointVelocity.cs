using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The velocity relative to the rigidbody at the point relativePoint.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.GetRelativePointVelocity.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.GetRelativePointVelocity.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Relative Point Velocity")]
	public sealed class GetRelativePointVelocity : AbstractRigidbodyAction
	{
		/// <summary>
		/// Point relative to the rigidbodies center of mass to get the velocity at.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter relativePoint;

		/// <summary>
		/// The velocity of the rigidbody at the point relativePoint.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter veloctiy;
		
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			
			// The point is given in the body's local coordinates, so it follows the body as it
			// rotates. Read once on entry. With no body nothing is written.
			if(this.Rigidbody)
				veloctiy.Value = this.Rigidbody.GetRelativePointVelocity(relativePoint);
        }
    }
}
