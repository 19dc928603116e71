using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Returns the angle in degrees between two rotations a and b.
	/// </summary>
	[HelpURL("https://docs.unity3d.com/ScriptReference/Quaternion.Angle.html")]
	[AddComponentMenu("Quaternion/Quaternion: Angle")]
	public sealed class Angle : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Rotation a.
		/// </summary>
		[SerializeField]
		private QuaternionParameter from;
		
		/// <summary>
		/// Rotation b.
		/// </summary>
		[SerializeField]
		private QuaternionParameter to;

		/// <summary>
		/// Repeat every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		/// <summary>
		/// Stores the result angle.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The result is an unsigned angle between 0 and 180 degrees. For example, two
			// rotations 90 degrees apart about y give 90, and swapping from and to gives the same
			// value.
			this.result.Value = UnityEngine.Quaternion.Angle(from, to);
		}

		/// <summary>
		/// Action was updated.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			// Without everyFrame, result keeps the value computed on entry even if from or to
			// change later.
			if (this.everyFrame == true) this.result.Value = UnityEngine.Quaternion.Angle(from, to);
		}
	}
}
