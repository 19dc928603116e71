using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Random range between specified 2 values.
	/// </summary>
	[AddComponentMenu("Random/Random: Int Range")]
	public sealed class RandomRangeInt : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Minimum value.
		/// </summary>
		[SerializeField]
		private IntParameter min;
		
		/// <summary>
		/// Maximum value.
		/// </summary>
		[SerializeField]
		private IntParameter max;

		/// <summary>
		/// Stores the value.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private IntParameter store;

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

			// The int overload excludes max. For example, min 0 and max 3 yield only 0, 1 or 2,
			// and min equal to max returns min.
			this.store.Value = UnityEngine.Random.Range(this.min, this.max);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A new number is drawn on every call, so with everyFrame the stored value changes
			// each frame.
			if (this.everyFrame == true) this.store.Value = UnityEngine.Random.Range(this.min, this.max);
		}
	}
}
