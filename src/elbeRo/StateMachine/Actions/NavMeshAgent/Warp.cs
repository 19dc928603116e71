using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Warps agent to the provided position.
	/// </summary>
	/// <remarks>
	/// If the agent's Height has been calculated, then the warped agent will have the same base offset from the ground. 
	/// If the agent has not separately calculated a Height as yet, the default Height for that agent will be derived from 
	/// the navigation data at the agent's previous location and assigned to the warped agent.
	/// 
	/// After warping, the agent will continue to use any previously calculated path to reach any still pending destinations.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Warp")]
	public sealed class Warp : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The new position..
		/// </summary>
		[SerializeField]
		private Vector3Parameter position;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// Runs once per entry with an absolute world position, unlike Move, which adds an
			// offset; re-entering the state warps again.
			Agent.Warp(position);
		}
		#endregion
	}
}
