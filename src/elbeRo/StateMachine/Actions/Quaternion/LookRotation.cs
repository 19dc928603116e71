using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Creates a rotation with the specified forward and upwards directions.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: LookRotation")]
	public sealed class LookRotation : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// The forward direction to look toward.
		/// </summary>
		[SerializeField]
		private Vector3Parameter forward = Vector3.forward;
		
		/// <summary>
		/// The vector that defines in which direction up is.
		/// </summary>
		[SerializeField]
		private Vector3Parameter up = Vector3.up;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Stores the result.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// With the defaults, forward (0, 0, 1) and up (0, 1, 0) give the identity rotation. A
			// zero forward vector also yields the identity.
			this.result.Value = UnityEngine.Quaternion.LookRotation(this.forward, this.up);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the rotation computed on entry.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.LookRotation(this.forward, this.up);
		}
	}
}
