using UnityEngine;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Specifies the cost for traversing over area type areaIndex.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Area Costs")]
	public sealed class SetAreaCosts : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The navigation area index.
		/// </summary>
		[SerializeField]
		[NavMeshArea]
		private int areaIndex;

		/// <summary>
		/// The navigation area cost.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter costs;

		#region AbstractStateAction implemented
		/// <summary>
		/// Affects only this agent's cost for the area, not the global default; applied once on
		/// entry from the referenced parameter's current value.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.SetAreaCost(areaIndex, costs);
		}
		#endregion
	}
}
