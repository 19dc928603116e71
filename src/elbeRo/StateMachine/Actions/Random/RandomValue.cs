using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Range between 0.0 (inclusive) and 1.0 (exclusive).
	/// </summary>
	[AddComponentMenu("Random/Random: Value")]
	public sealed class RandomValue : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Stores the value.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter store;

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

			// A single draw is taken on entry and kept until the next draw.
			this.store.Value = UnityEngine.Random.value;
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A new number is drawn on every call, so with everyFrame the stored value changes
			// each frame.
			if (this.everyFrame == true) this.store.Value = UnityEngine.Random.value;
		}
	}
}
