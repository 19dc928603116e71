using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Interpolates between a and b by t and normalizes the result afterwards. 
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Lerp")]
	public sealed class Lerp : SerializedAction, IStateMachineAction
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

			// In the scaled case t = deltaTime * smooth. For example, 0.02 s * 5 gives 0.1, which
			// moves a tenth of the way from from to to. Lerp clamps t to 0..1, so a large smooth
			// or a long frame lands exactly on to.
			this.result.Value = UnityEngine.Quaternion.Lerp(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Each call starts again from from, not from the previous result. Progress only builds
			// up across frames when from refers to the same variable as result.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Lerp(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}
	}
}
