using UnityEngine;
using elbeRo.Attributes;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Specifies which NavMesh areas are passable. Changing areaMask will make the path stale.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Area Mask")]
	public sealed class SetAreaMask : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The area mask.
		/// </summary>
		[SerializeField]
		[AreaMask]
		private int areaMask;

		#region AbstractStateAction implemented
		/// <summary>
		/// Applied once on entry; the mask is a bit field in which each set bit allows one area.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.areaMask = areaMask;
		}
		#endregion
	}
}
