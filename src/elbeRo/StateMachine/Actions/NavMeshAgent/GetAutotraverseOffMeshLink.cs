using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Specifies whether the agent should automatically set destination on crossing an off-mesh link.
	/// </summary>
	/// <remarks>
	/// If the agent activates an off-mesh link before it has reached the end destination it will 
	/// automatically set the new destination after the off-mesh link is traversed.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Angular Speed")]
	public sealed class GetAutotraverseOffMeshLink : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The offmesh link state.
		/// </summary>
		[SerializeField]
		private BoolParameter autoTraverseOffMeshLink;

		#region AbstractStateAction implemented
		/// <summary>
		/// Copies the agent's current flag into the parameter once per entry; there is no per-frame
		/// refresh, so later changes on the agent go unseen.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			autoTraverseOffMeshLink.Value = Agent.autoTraverseOffMeshLink;
		}
		#endregion
	}
}
