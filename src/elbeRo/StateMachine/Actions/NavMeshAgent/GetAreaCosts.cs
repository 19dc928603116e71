using UnityEngine;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Retrieves the cost for traversing over area type areaIndex.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Area Costs")]
	public sealed class GetAreaCosts : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The navigation area index.
		/// </summary>
		[SerializeField]
		[NavMeshArea]
		private int areaIndex;

		/// <summary>
		/// The cost.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter result;

		#region AbstractStateAction implemented
		/// <summary>
		/// Reads the cost once on entry; a later change to this agent's area cost is not reflected
		/// until the state is entered again.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.GetAreaCost(areaIndex);
		}
		#endregion
	}
}
