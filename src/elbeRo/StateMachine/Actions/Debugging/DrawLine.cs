/*
 * Draws a debug line between the start and end parameters in the Scene view on state enter, and on
 * every update when everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Debugging
{
	[AddComponentMenu("Debug/Debug: DrawLine")]
	public sealed class DrawLine : SerializedAction, IStateMachineAction
	{
		#region "Variables"

        [SerializeField] private Parameters.Vector3Parameter start;
		[SerializeField] private Parameters.Vector3Parameter end;
        [SerializeField] private Parameters.ColorParameter color;
		/// <summary>
		/// Seconds the line stays visible; with 0 it shows for a single frame, which suits
		/// redrawing with everyFrame.
		/// </summary>
		[SerializeField] private float duration;
		[SerializeField] private bool depthTest;
		[SerializeField] private bool everyFrame;

		#endregion Field Declarations

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Debug.DrawLine(start, end, color, duration, depthTest);
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if(everyFrame) {
				Debug.DrawLine(start, end, color, duration, depthTest);
			}
		}

		#endregion Public Methods
	}
}
