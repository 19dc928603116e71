using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The velocity of the rigidbody at the point worldPoint in global space.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.GetPointVelocity.html"/>
	
	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.GetPointVelocity.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Point Velocity")]
	public sealed class GetPointVelocity : AbstractRigidbodyAction
	{
		/// <summary>
		/// Point in the world to get the velocity at.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter worldPoint;

		/// <summary>
		/// The velocity of the rigidbody at the point worldPoint in global space.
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
			
			// Combines linear velocity with spin about the centre of mass. A body spinning at
			// (0,1,0) rad/s with no linear velocity gives (0,0,-2) at a point 2 m along +X from
			// its centre. Read once on entry.
			if(this.Rigidbody)
                veloctiy.Value = this.Rigidbody.GetPointVelocity(worldPoint);
        }
    }
}
