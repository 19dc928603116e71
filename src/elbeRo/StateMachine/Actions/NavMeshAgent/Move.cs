using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Apply relative movement to current position.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Move")]
	public sealed class Move : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The offset vector
		/// </summary>
		[SerializeField]
		private Vector3Parameter offset;

		#region AbstractStateAction implemented
		/// <summary>
		/// The offset is applied once per state entry, not per frame, and is relative to the
		/// current position.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.Move(offset);
		}
		#endregion
	}
}
