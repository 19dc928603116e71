using elbeRo.StateMachine.Actions.GameObject;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Base for actions that work on the NavMeshAgent of the action's GameObject.
	/// </summary>
	public abstract class AbstractNavMeshAgentAction : AbstractGameObjectAction, IStateMachineAction
	{
		private UnityEngine.AI.NavMeshAgent cachedAgent;

		/// <summary>
		/// The NavMeshAgent of the GameObject, cached once found; null when there is none.
		/// </summary>
		protected UnityEngine.AI.NavMeshAgent Agent
		{
			get
			{
				if (this.cachedAgent == null && this.GameObject != null)
					this.cachedAgent = this.GameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();

				return this.cachedAgent;
			}
		}
	}
}
