using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Random range between specified 2 values.
	/// </summary>
	[AddComponentMenu("Random/Random: Float Range")]
	public sealed class RandomRangeFloat : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Minimum value.
		/// </summary>
		[SerializeField]
		private FloatParameter min;
		
		/// <summary>
		/// Maximum value.
		/// </summary>
		[SerializeField]
		private FloatParameter max;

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

			// The float overload is forced by the casts. It can return min or max itself, so 0 and
			// 1 may yield exactly 1.
			this.store.Value = UnityEngine.Random.Range((float)this.min, (float)this.max);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A new number is drawn on every call, so with everyFrame the stored value changes
			// each frame.
			if (this.everyFrame == true) this.store.Value = UnityEngine.Random.Range((float)this.min, (float)this.max);
		}
	}
}
