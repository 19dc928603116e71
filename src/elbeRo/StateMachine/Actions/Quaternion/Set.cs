/*
 * Calls Set on the quaternion held by result with the x, y, z and w parameters, once when the
 * state is entered and again on every update while everyFrame is set.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Set x, y, z and w components of an existing Quaternion.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Set")]
	public sealed class Set : SerializedAction, IStateMachineAction
	{
		[SerializeField]
		private FloatParameter x;

		[SerializeField]
		private FloatParameter y;

		[SerializeField]
		private FloatParameter z;

		[SerializeField]
		private FloatParameter w;

		[SerializeField]
		private bool everyFrame;

		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private QuaternionParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			this.result.Value.Set(this.x, this.y, this.z, this.w);
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// When everyFrame is false, the components are written only once, when the state is
			// entered.
			if (this.everyFrame == true)
			{
				this.result.Value.Set(this.x, this.y, this.z, this.w);
			}
		}
	}
}
