/*
 * Passes only when the base check passes and every blocking action on the transition's source
 * state reports IsFinished. Actions that are not IBlockingAction are ignored, and a source that is
 * not an IState skips the action check.
 */
using UnityEngine;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;
using CYVATRA.Shared.Actions;

namespace CYVATRA.Shared.Conditions
{
	[AddComponentMenu("CYVATRA/Shared/Wait For States to Finish")]
	public sealed class WaitForFinish : SerializedCondition, ISharedCondition
	{
		#region Methods Declaration
		/// <inheritdoc />
		public override bool Validate()
		{
			bool validated = base.Validate();

			if (validated)
			{
				IState state = (Parent as ITransition).Source as IState;

				if (state != null)
				{
					int numActions = state.NumActions;

					for (int i = 0; i < numActions; i++)
					{
						IAction action = state.GetAction(i);

						if (action is IBlockingAction)
						{
							IBlockingAction blocking = action as IBlockingAction;
							validated &= blocking.IsFinished;
						}
					}
				}
			}

			return validated;
		}
		#endregion
	}
}
