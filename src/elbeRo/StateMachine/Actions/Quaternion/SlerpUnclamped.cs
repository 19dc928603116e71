using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Interpolates between from and to by t. The parameter t is not clamped. 
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: SlerpUnclamped")]
	public sealed class SlerpUnclamped : SerializedAction, IStateMachineAction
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

			// In the scaled case t = deltaTime * smooth. Because t is not clamped, a value above 1
			// keeps rotating past to along the same arc.
			this.result.Value = UnityEngine.Quaternion.SlerpUnclamped(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Each call starts again from from. Progress only builds up across frames when from
			// refers to the same variable as result.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.SlerpUnclamped(this.from, this.to, this.unscaled == false ? Time.deltaTime * this.smooth : Time.unscaledDeltaTime * this.smooth);
		}
	}
}
