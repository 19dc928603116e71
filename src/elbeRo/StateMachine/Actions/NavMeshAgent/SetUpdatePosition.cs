using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	///<summary>
	/// Enables or disables updating the position of the agent during the update.
	/// </summary>
	///<remarks>
	/// Use this flag if you want to update the position of the agent yourself using OffMeshLinks, Animation or micro-managed movement code.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Update Position")]
	public sealed class SetUpdatePosition : AbstractNavMeshAgentAction {
		/// <summary>
		/// Do update the position? (true / false).
		/// </summary>
		[SerializeField]
		private BoolParameter update;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// When false the agent keeps simulating its position but the transform is not moved,
			// so other code must move it.
			Agent.updatePosition = update;
		}

		/// <summary>
		/// Reapplying each update holds the flag while this state is active, even if another action
		/// changes it.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				Agent.updatePosition = update;
			}
		}
		#endregion
	}
}
