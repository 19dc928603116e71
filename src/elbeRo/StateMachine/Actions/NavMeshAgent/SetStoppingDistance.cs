using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets or sets the stopping distance – the distance from the target position when the agent is considered to have “arrived.”
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Stopping Distance")]
	public sealed class SetStoppingDistance : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The stopping distance.
		/// </summary>
		[SerializeField]
		private FloatParameter distance;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Applied on entry regardless of everyFrame.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.stoppingDistance = distance;
		}

		/// <summary>
		/// Re-applied each update only when everyFrame is set; otherwise later parameter changes do
		/// not reach the agent until re-entry.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				Agent.stoppingDistance = distance;
			}
		}
		#endregion
	}
}
