using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	///<summary>
	/// Enables or disables updating the rotation of the agent during the update.
	/// </summary>
	///<remarks>
	/// Use this flag if you want to update the rotation of the agent yourself.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Update Rotation")]
	public sealed class SetUpdateRotation : AbstractNavMeshAgentAction {
		/// <summary>
		/// Do update the rotation? (true / false).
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
			// When false the agent no longer turns the transform toward its path; rotation is left
			// to other code.
			Agent.updateRotation = update;
		}

		/// <summary>
		/// Each update reapplies the flag only when everyFrame is true.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				Agent.updateRotation = update;
			}
		}
		#endregion
	}
}
