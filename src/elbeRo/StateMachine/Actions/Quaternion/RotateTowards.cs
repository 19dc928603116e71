using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Rotates a rotation from towards to.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: RotateTowards")]
	public sealed class RotateTowards : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Start rotation.
		/// </summary>
		[SerializeField]
		private QuaternionParameter from;
		
		/// <summary>
		/// End rotation.
		/// </summary>
		[SerializeField]
		private QuaternionParameter to;
		
		/// <summary>
		/// The degrees, the output rotation is moved towards from. The value is clamped to the range (0, 180).
		/// </summary>
		[SerializeField]
		private FloatParameter maxDegressDelta;

		/// <summary>
		/// Stores the rotation.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private QuaternionParameter result;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame = true;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The result moves at most maxDegressDelta degrees from from toward to and never
			// passes it. For example, 0 to 90 degrees about y with a delta of 10 gives 10 degrees.
			this.result.Value = UnityEngine.Quaternion.RotateTowards(this.from, this.to, this.maxDegressDelta);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// The step is per call, not scaled by time. At 60 frames per second a delta of 10
			// turns up to 600 degrees per second. Each call starts again from from, so progress
			// only builds up when from refers to result.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.RotateTowards(this.from, this.to, this.maxDegressDelta);
		}
	}
}
