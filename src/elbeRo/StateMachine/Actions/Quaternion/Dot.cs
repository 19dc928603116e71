using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Returns the dot product value of two quaternions.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Dot")]
	public sealed class Dot : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// The a quaternion.
		/// </summary>
		[SerializeField]
		private QuaternionParameter a;
		
		/// <summary>
		/// The b quaternion.
		/// </summary>
		[SerializeField]
		private QuaternionParameter b;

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
		private FloatParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// For unit quaternions the value lies in -1..1. q and -q describe the same rotation
			// but give opposite signs, so the sign alone does not mean the rotations differ.
			this.result.Value = UnityEngine.Quaternion.Dot(a, b);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the value computed on entry.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Dot(a, b);
		}
	}
}
