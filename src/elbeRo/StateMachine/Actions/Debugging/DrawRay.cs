/*
 * Draws a debug ray from start along direction in the Scene view on state enter, and on each
 * update when everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Debugging
{
	[AddComponentMenu("Debug/Debug: DrawRay")]
	public sealed class DrawRay : SerializedAction, IStateMachineAction
	{
		#region "Variables"

		[SerializeField] private Parameters.Vector3Parameter start;
		/// <summary>
		/// The ray's length is the magnitude of this vector, not a unit direction; for example, (0,
		/// 0, 5) draws a ray five units long.
		/// </summary>
		[SerializeField] private Parameters.Vector3Parameter direction;
		[SerializeField] private Parameters.ColorParameter color;
		[SerializeField] private float duration;
		[SerializeField] private bool depthTest;
		[SerializeField] private bool everyFrame;

		#endregion Field Declarations

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Debug.DrawRay(start, direction, color, duration, depthTest);
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if(everyFrame) {
				Debug.DrawRay(start, direction, color, duration, depthTest);
			}
		}

		#endregion Public Methods
	}
}
