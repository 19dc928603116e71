using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// The current velocity of the agent.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Velocity")]
	public sealed class GetVelocity : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The velocity.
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
		/// The agent's actual velocity, unlike desiredVelocity; captured once on entry.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.velocity;
		}

		/// <summary>
		/// Tracked each update only while everyFrame is true; otherwise the entry value stays.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.velocity;
			}
		}
		#endregion
	}
}
