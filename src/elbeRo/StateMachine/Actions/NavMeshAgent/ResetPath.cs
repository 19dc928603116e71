/*
 * Clears the agent's current path when the state is entered, after the base entry handling has
 * run.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Clears the current path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Reset Path")]
	public sealed class ResetPath : AbstractNavMeshAgentAction
	{
		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.ResetPath();
		}
		#endregion
	}
}
