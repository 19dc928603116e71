using elbeRo.StateMachine;
using elbeRo.StateMachine.Conditions;
using CYVATRA.Show.Actions;

namespace CYVATRA.Show.Conditions
{
	/// <summary>
	/// Base of the conditions of a show's state machine; Runtime is the show that runs it, as for
	/// AbstractShowAction.
	/// </summary>
	public abstract class AbstractShowCondition : SerializedCondition
	{
		private ShowRuntime runtime;

		public ShowRuntime Runtime
		{
			get
			{
				if (!runtime)
				{
					runtime = AbstractShowAction.ShowRuntimeOf(Controller as StateMachineController);
				}
				return runtime;
			}
		}
	}
}
