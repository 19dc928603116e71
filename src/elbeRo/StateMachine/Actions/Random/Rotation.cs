using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Returns a random rotation.
	/// </summary>
	[AddComponentMenu("Random/Random: Rotation")]
	public sealed class Rotation : SerializedAction, IStateMachineAction
	{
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
		private bool everyFrame;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// A single random rotation is taken on entry and kept unless everyFrame redraws it.
			this.result.Value = UnityEngine.Random.rotation;
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A new rotation is drawn on every call, so with everyFrame the result changes each
			// frame.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Random.rotation;
		}
	}
}
