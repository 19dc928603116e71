using UnityEngine;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Resumes the movement along the current path after a pause.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Resume")]
	public sealed class Resume : AbstractNavMeshAgentAction
	{
		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// Counterpart of Stop; clears the flag without touching the current path or
			// destination.
			Agent.isStopped = false;
		}
		#endregion
	}
}
