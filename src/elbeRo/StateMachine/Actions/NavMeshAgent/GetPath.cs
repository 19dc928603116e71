using UnityEngine;
using UnityEngine.AI;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Read/write access to the current path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Path")]
	public sealed class GetPath : AbstractNavMeshAgentAction {
		/// <summary>
		/// The path to write to.
		/// </summary>
		[SerializeField]
		private InstanceParameter result;

		#region AbstractStateAction implemented
		/// <summary>
		/// Stores the agent's path once on entry; later repaths during this state do not update the
		/// parameter.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.path;
		}
		#endregion
	}
}
