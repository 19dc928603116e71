using UnityEngine;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Stops movement of the agent along its current path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Stop")]
	public sealed class Stop : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			StopAgent();
		}

		/// <summary>
		/// Reapplying each update keeps the agent halted even if another action in this state sets
		/// isStopped back to false.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				StopAgent();
			}
		}
		#endregion

		private void StopAgent()
		{
			Agent.isStopped = true;
		}
	}
}
