using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Multiplies a vector by a number.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Multiply")]
	public sealed class Multiply : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// The vector to multiply.
		/// </summary>
		[SerializeField]
		private Vector3Parameter a;
		
		/// <summary>
		/// The number the vector is multiplied by.
		/// </summary>
		[SerializeField]
		private FloatParameter multiplier;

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
		private Vector3Parameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Every component of a is scaled by multiplier. For example, a = (1, 2, 3) with
			// multiplier 2 gives (2, 4, 6).
			this.result.Value = this.a.Value * this.multiplier;
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the product computed on entry.
			if (this.everyFrame == true) this.result.Value = this.a.Value * this.multiplier;
		}
	}
}
