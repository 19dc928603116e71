using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Creates a rotation which rotates angle degrees around axis.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: AngleAxis")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Quaternion.AngleAxis.html")]
	public sealed class AngleAxis : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// The angle in degrees.
		/// </summary>
		[SerializeField]
		private FloatParameter angle;
		
		/// <summary>
		/// Rotation axis, expressed in world space.
		/// </summary>
		[SerializeField]
		private Vector3Parameter axis;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Stores the result.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// angle is in degrees, so 90 about (0, 1, 0) gives a quarter turn around world up.
			this.result.Value = UnityEngine.Quaternion.AngleAxis(this.angle, this.axis);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// The rotation is rebuilt from the current angle and axis each frame. Animating angle
			// therefore spins the result without accumulating error.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.AngleAxis(this.angle, this.axis);
		}
	}
}
