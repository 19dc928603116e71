using UnityEngine;
using UnityEngine.AI;
using elbeRo.StateMachine.Parameters;
using NavMeshHit = UnityEngine.AI.NavMeshHit;
using elbeRo.Attributes;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Retrieve a point on the baked NavMesh closest in path distance to the centre of a sphere of a given range around the agent.
	/// </summary>
	/// <remarks>
	/// Use this to determine where to place a gameobject following an agent to ensure it is a set distance away from the agent along the navigable surface. 
	/// NavMesh.SamplePosition() will find the closest point to a given position in a straight-line distance; this method takes into account of obstacles 
	/// and returns a point that is a given distance away along the path rather than through obstacles.
	///</remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Sample Path Position")]
	public sealed class SamplePathPosition : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// Information about the sample, including whether the sample was successful, and where it was found on the NavMesh.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private InstanceParameter result;

		/// <summary>
		/// The position found on the NavMesh.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private Vector3Parameter sampledPosition;

		/// <summary>
		/// The area mask.
		/// </summary>
		[SerializeField]
		[AreaMask]
		private int areaMask = -1;

		/// <summary>
		/// The sphere radius around this agent to sample for.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = float.PositiveInfinity;

		#region AbstractStateAction implemented
		/// <summary>
		/// Samples once per entry. The call's return value is not checked, so result and
		/// sampledPosition are written whether or not the sample stopped short of maxDistance.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			NavMeshHit hitObject;
			// An areaMask of -1 has every bit set, so all areas count; the default maxDistance of
			// infinity puts no limit on distance along the path.
			Agent.SamplePathPosition(areaMask, maxDistance, out hitObject);
			
			result.Value = hitObject;
			// Taken from the same hit, so both parameters always describe the same sample.
			sampledPosition.Value = hitObject.position;
		}
		#endregion
	}
}
