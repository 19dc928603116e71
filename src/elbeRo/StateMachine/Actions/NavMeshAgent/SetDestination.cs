using UnityEngine;
using UnityEngine.AI;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	///<summary>
	/// Issue a new destination for this agent and calculates a path to the target position and stores it in the path property.
	///</summary>
	/// /// <remarks>
	/// The target position is assigned to the NavMeshAgent's destination property. 
	///If the path is invalid, the path’s corners array will be zero length and the path status is set to NavMeshPathStatus.PathInvalid.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Destination")]
	public sealed class SetDestination : AbstractNavMeshAgentAction {
		/// <summary>
		///  Destination which should become target.
		/// </summary>
		[SerializeField]
		private Vector3Parameter destination;

		/// <summary>
		/// The target transform.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private GameObjectParameter target;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			UpdateDestination();
		}

		/// <summary>
		/// Without everyFrame the destination is set only once on entry, so a moving target is not
		/// followed.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				UpdateDestination();
			}
		}
		#endregion

		/// <summary>
		/// A non-null target wins over the fixed destination, and its position is read at call
		/// time, so with everyFrame the agent follows a moving target.
		/// </summary>
		private void UpdateDestination()
		{
			Agent.SetDestination(target.Value == null ? destination.Value : target.Value.transform.position);
		}
	}
}
