/*
 * On state entry, asserts the condition parameter through Unity's Debug.Assert and logs the
 * message with the optional context object when it is false; it runs once per entry, not on
 * updates.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Debugging
{
	[AddComponentMenu("Debug/Debug: Assert")]
	public sealed class Assert : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField] private BoolParameter condition;
		[SerializeField, Parameter(Optional=ParameterAttribute.OptionalType.Optional)] ObjectParameter context;
		[SerializeField] private string message;


		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Debug.Assert(condition, message, context);
		}

		#endregion Public Methods
	}
}
