using UnityEngine;
using UnityEngine.AI;
using elbeRo.StateMachine.Parameters;
using NavMeshHit = UnityEngine.AI.NavMeshHit;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Cast a 'laser' along the surface of the NavMesh from the current agent position 
	/// to targetPosition and stores the first blocking collision in hit.
	/// </summary>
	///<remarks>
	/// This function determines if there is an unobstructed path between the current agent position and targetPosition. 
	/// Movement is restricted to the area the agent can reach which is dependent upon the NavMesh baked with Unity plus any 
	/// off-mesh links that allow the agent to leave that area. If an obstacle is encountered along the path, 
	/// the walk ends at the last unobstructed position.
	///</remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Raycast")]
	public sealed class Raycast : AbstractNavMeshAgentAction {
		/// <summary>
		/// Contains information about where and when a ray hits the surface of NavMesh.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private InstanceParameter result;

		/// <summary>
		/// Target position that this action tries to walk towards.
		/// </summary>
		[SerializeField]
		private Vector3Parameter targetPosition;

		#region AbstractStateAction implemented
		/// <summary>
		/// Runs once per entry. When nothing blocks the way to the target, result is left unchanged
		/// and keeps whatever value it held before.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			NavMeshHit hitObject;
			// True means the walk stopped short of targetPosition; only then is the hit stored.
			if (Agent.Raycast(targetPosition, out hitObject))
			{
				result.Value = hitObject;
			}
		}
		#endregion
	}
}
