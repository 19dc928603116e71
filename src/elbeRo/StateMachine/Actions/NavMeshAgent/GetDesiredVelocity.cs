using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets the avoidance velocity adjusted for obstacle avoidance and collisions.
	/// </summary>
	/// <remarks>
	/// The value is identical to NavMeshAgent.desiredVelocity when obstacle avoidance is turned off.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Desired Velocity")]
	public sealed class GetDesiredVelocity : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The route and avoidance-adjusted velocity.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter result;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Captures the velocity once on entry, so the parameter holds a value even when everyFrame
		/// is off.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.desiredVelocity;
		}

		/// <summary>
		/// With everyFrame set the parameter tracks the agent each update, after the base update
		/// has run.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.desiredVelocity;
			}
		}
		#endregion
	}
}
