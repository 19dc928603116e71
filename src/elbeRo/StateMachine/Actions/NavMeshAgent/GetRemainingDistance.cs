using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets the distance between the agent's position and the destination on the current path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Remaining Distance")]
	public sealed class GetRemainingDistance : AbstractNavMeshAgentAction {
		/// <summary>
		/// The remaining distance.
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
		/// Read once on entry so the parameter is filled even when everyFrame is off.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.remainingDistance;
		}

		/// <summary>
		/// With everyFrame set the distance is refreshed each update as the agent moves along its
		/// path.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.remainingDistance;
			}
		}
		#endregion
	}
}
