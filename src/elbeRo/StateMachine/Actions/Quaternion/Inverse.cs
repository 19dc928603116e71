using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Returns the Inverse of rotation.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Inverse")]
	public sealed class Inverse : SerializedAction, IStateMachineAction
	{
		/// <summary>
		///  The rotation of which the inverse is to be taken
		/// </summary>
		[SerializeField]
		private QuaternionParameter rotation;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Stores the inverse.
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

			// For a unit rotation the inverse undoes it: rotation * inverse gives the identity.
			this.result.Value = UnityEngine.Quaternion.Inverse(this.rotation);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the inverse computed on entry.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Inverse(this.rotation);
		}
	}
}
