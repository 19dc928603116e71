using UnityEngine;
using elbeRo.StateMachine.Parameters;
using NavMeshPath = UnityEngine.AI.NavMeshPath;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Read/write access to the current path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Path")]
	public sealed class SetPath : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The value of the variable: a path that Get Path stored.
		/// </summary>
		[SerializeField]
		private InstanceParameter path;

		#region AbstractStateAction implemented
		/// <summary>
		/// Replaces the agent's current path once on entry.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.path = (NavMeshPath)path.Value;
		}
		#endregion
	}
}
