using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Generates a random position inside the circle.
	/// </summary>
	[AddComponentMenu("Random/Random: Inside Circle")]
	public sealed class InsideCircle : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Stores the result.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private Vector2Parameter result;
		
		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Circle radius.
		/// </summary>
		[SerializeField]
		private FloatParameter radius = 1f;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The unit-circle sample is scaled by radius, so radius 2 gives a point at most 2 from
			// the origin. A radius of 0 always gives (0, 0).
			this.result.Value = UnityEngine.Random.insideUnitCircle * this.radius;
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A fresh sample is drawn on every call, so with everyFrame the stored point changes
			// each frame.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Random.insideUnitCircle * this.radius;
		}
	}
}
