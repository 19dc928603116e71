using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets the stopping distance of the agent.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Stopping Distance")]
	public sealed class GetStoppingDistance : AbstractNavMeshAgentAction {
		/// <summary>
		/// The stopping distance.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter result;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Fills the parameter on entry regardless of everyFrame.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.stoppingDistance;
		}

		/// <summary>
		/// Only with everyFrame does the parameter follow later changes, such as those made by
		/// SetStoppingDistance.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.stoppingDistance;
			}
		}
		#endregion
	}
}
