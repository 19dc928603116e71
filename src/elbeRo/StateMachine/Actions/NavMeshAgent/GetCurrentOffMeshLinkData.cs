using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Returns the current off-mesh link that the agent is traversing.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Current OffMeshLinkData")]
	public sealed class GetCurrentOffMeshLinkData : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// Returns the current off-mesh link that the agent is traversing.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private InstanceParameter result;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Always writes once on entry, even when the agent is not on any link at that moment.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.currentOffMeshLinkData;
		}

		/// <summary>
		/// Refreshes only with everyFrame set; otherwise the value captured on entry persists.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.currentOffMeshLinkData;
			}
		}
		#endregion
	}
}
