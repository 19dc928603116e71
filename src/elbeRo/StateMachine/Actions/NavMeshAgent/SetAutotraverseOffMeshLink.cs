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
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Autotraverse OffMeshLink")]
	public sealed class SetAutotraverseOffMeshLink : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The offmesh link state.
		/// </summary>
		[SerializeField]
		private BoolParameter autoTraverseOffMeshLink;

		#region AbstractStateAction implemented
		/// <summary>
		/// With the flag false the agent halts at a link until other code completes the traversal;
		/// this is applied once on entry.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.autoTraverseOffMeshLink = autoTraverseOffMeshLink;
		}
		#endregion
	}
}
