using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	///<summary>
	/// Gets the destination of the agent.
	///</summary>
	/// /// <remarks>
	/// If a destination has not already been set then this property returns the agent's position. 
	/// Use SetDestination to set the target destination.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Destination")]
	public sealed class GetDestination : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The destination of the agent.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private Vector3Parameter result;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Sampled once on entry; without everyFrame a destination set later in the same state is
		/// not picked up.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.destination;
		}

		/// <summary>
		/// Re-reads the destination each update only while everyFrame is true.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.destination;
			}
		}
		#endregion
	}
}
