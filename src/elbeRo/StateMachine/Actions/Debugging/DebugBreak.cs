/*
 * Pauses the editor through Debug.DebugBreak each time its state is entered, so it acts as a
 * breakpoint inside the state machine.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Debugging
{
	[AddComponentMenu("Debug/Debug: Beak")]
	public sealed class DebugBreak : SerializedAction, IStateMachineAction
	{
		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Debug.DebugBreak();
		}

		#endregion Public Methods
	}
}
