using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Spherically interpolates between from and to by t. The parameter t is clamped to the range [0, 1].
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Slerp")]
	public sealed class Slerp : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// From quaternion.
		/// </summary>
		[SerializeField]
		private QuaternionParameter from;
		
		/// <summary>
		/// To quaternion.
		/// </summary>
		[SerializeField]
		private QuaternionParameter to;
		
		/// <summary>
		/// Speed.
		/// </summary>
		[SerializeField]
		private FloatParameter smooth;

		/// <summary>
		/// Use unscaled delta time.
		/// </summary>
		[SerializeField]
		private bool unscaled;

		/// <summary>
		/// Stores the result.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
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

			// In the scaled case t = deltaTime * smooth. For example, 0.02 s * 5 gives 0.1. Slerp
			// clamps t to 0..1, so the result never goes past to.
			this.result.Value = UnityEngine.Quaternion.Slerp(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Each call starts again from from. Progress only builds up across frames when from
			// refers to the same variable as result.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Slerp(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}
	}
}
