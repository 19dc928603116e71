using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Creates a rotation which rotates from fromDirection to toDirection.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: FromToRotation")]
	public sealed class FromToRotation : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Origin direction.
		/// </summary>
		[SerializeField]
		private Vector3Parameter fromDirection;

		/// <summary>
		/// Target direction.
		/// </summary>
		[SerializeField]
		private Vector3Parameter toDirection;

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

			// The result turns fromDirection onto toDirection. Only the directions matter, so (0,
			// 0, 2) and (0, 0, 1) give the same rotation.
			this.result.Value = UnityEngine.Quaternion.FromToRotation(this.fromDirection, this.toDirection);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the rotation computed on entry.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.FromToRotation(this.fromDirection, this.toDirection);
		}
	}
}
