/*
 * Base for actions that write a parameter: OnStateEnter always calls the subclass's SetParameter,
 * and OnStateUpdated calls it again on each update only while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Parameter
{
	/// <summary>
	/// Abstract action for initializing parameters.
	/// </summary>
	public abstract class AbstractParameterAction : SerializedAction, IStateMachineAction
	{
		#region Implemented IStateMachineAction
		public StateMachineController StateMachineController
		{
			// Reaches the controller through the parent state's state machine, cast to
			// SerializedStateMachine and then to StateMachineController.
			get { return ((Parent.ParentStateMachine as SerializedStateMachine).Controller) as StateMachineController; }
		}
		#endregion

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		protected bool everyFrame;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			SetParameter();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				SetParameter();
			}
		}
		#endregion

		protected abstract void SetParameter();
	}
}
