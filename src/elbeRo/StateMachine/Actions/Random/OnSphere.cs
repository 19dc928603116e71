using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Random
{
	/// <summary>
	/// Generates a random position on sphere.
	/// </summary>
	[AddComponentMenu("Random/Random: On Sphere")]
	public sealed class OnSphere : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Stores the result.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter result;
		
		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Sphere radius.
		/// </summary>
		[SerializeField]
		private FloatParameter radius = 1f;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The point on the unit sphere is scaled by radius. A radius of 0 always gives the
			// origin.
			this.result.Value = UnityEngine.Random.onUnitSphere * this.radius;
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// A fresh sample is drawn on every call, so with everyFrame the stored point changes
			// each frame.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Random.onUnitSphere * this.radius;
		}
	}
}
