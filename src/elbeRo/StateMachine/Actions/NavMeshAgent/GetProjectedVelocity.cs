/*
 * Projects the agent's desired velocity onto its own forward axis and writes the projected vector
 * to result and its length to magnitude, once on state entry and again on each update while
 * everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Projects the Avoidance velocity onto the agent's Forward-Vector.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Projected Velocity")]
	public sealed class GetProjectedVelocity : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The velocity.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private Vector3Parameter result;

		/// <summary>
		/// The magnitude.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private FloatParameter magnitude;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// Only the forward component survives: desiredVelocity (3, 0, 4) with forward (0, 0,
			// 1) gives (0, 0, 4) and magnitude 4, and backward motion giving (0, 0, -4) also
			// yields magnitude 4.
			result.Value = Vector3.Project(Agent.desiredVelocity, Agent.transform.forward);
			magnitude.Value = result.Value.magnitude;
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Vector3.Project(Agent.desiredVelocity, Agent.transform.forward);
				magnitude.Value = result.Value.magnitude;
			}
		}
		#endregion
	}
}
