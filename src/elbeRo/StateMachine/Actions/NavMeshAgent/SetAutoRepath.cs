using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// If true, the agent will attempt to repath when it can't reach 
	/// to the end of the current path. If false, the agent will try the same path over.
	/// </summary>
	/// <remarks>
	/// This is useful to turn off in situations where eg. the agent's navigation 
	/// path should be visibly blocked by the player character. If the player has blocked the 
	/// sole path visible to the agent then having the agent constantly repath in a different direction is 
	/// somewhat unintelligent. For more intelligent blocking behaviour, consider using the NavMeshObstacle component.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Auto Repath")]
	public sealed class SetAutoRepath : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The auto repath state.
		/// </summary>
		[SerializeField]
		private BoolParameter autoRepath;

		#region AbstractStateAction implemented
		/// <summary>
		/// The setting persists on the agent after this state ends, since nothing restores it; the
		/// bool parameter is read through its implicit conversion at entry only.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.autoRepath = autoRepath;
		}
		#endregion
	}
}
