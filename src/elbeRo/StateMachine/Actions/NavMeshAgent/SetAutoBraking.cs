using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Should the agent brake automatically to avoid overshooting the destination point?
	/// </summary>
	///<remarks>
	/// If true, the agent will slow down as it approaches the destination. 
	/// It is recommended to turn off this flag when the agent is not supposed to immediately 
	/// follow the new path when the path is updated and it should slow down before turning when 
	/// there is a sharp corner in the path. For example, a fast supercar should probably brake 
	/// before turning around a corner, but a small combat mech might keep moving at the same speed.
	///</remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Auto Braking")]
	public sealed class SetAutoBraking : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The auto braking state.
		/// </summary>
		[SerializeField]
		private BoolParameter autoBraking;

		#region AbstractStateAction implemented
		/// <summary>
		/// Set once on entry and left in place after the state exits; nothing here restores the
		/// previous value, so a later state must reset it if needed.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.autoBraking = autoBraking;
		}
		#endregion
	}
}
