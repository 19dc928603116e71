using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Returns a rotation that rotates z degrees around the z axis, x degrees around the x axis, and y degrees around the y axis (in that order).
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Euler")]
	public sealed class Euler : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Rotation z, x, y.
		/// </summary>
		[SerializeField]
		private Vector3Parameter euler;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Stores the result.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private QuaternionParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The components are Euler angles in degrees, applied z first, then x, then y. For
			// example, (0, 90, 0) turns a quarter around y.
			this.result.Value = UnityEngine.Quaternion.Euler(this.euler);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the rotation computed on entry.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Euler(this.euler);
		}
	}
}
