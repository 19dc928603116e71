using elbeRo.StateMachine;
using CYVATRA.Shared.Actions;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Base of the actions of a show's state machine. Runtime is the show that runs the machine,
	/// and through it the level controller. IsFinished (from AbstractBlockingAction) lets
	/// WaitForFinish hold the state until the action is done.
	/// </summary>
	public abstract class AbstractShowAction : AbstractBlockingAction
	{
		private ShowRuntime runtime;

		/// <summary>
		/// The ShowRuntime on the game object the machine runs for, or the current show when the
		/// machine runs elsewhere.
		/// </summary>
		public ShowRuntime Runtime
		{
			get
			{
				if (!runtime)
				{
					runtime = ShowRuntimeOf(Controller as StateMachineController);
				}
				return runtime;
			}
		}

		internal static ShowRuntime ShowRuntimeOf(StateMachineController controller)
		{
			ShowRuntime found = null;
			if (controller != null && controller.GameObject)
			{
				found = controller.GameObject.GetComponent<ShowRuntime>();
			}
			return found ? found : ShowRuntimeManager.CurrentShowRuntime;
		}
	}
}
