using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// The avoidance priority level.
	/// </summary>
	/// <remarks>
	/// Lower priority levels are avoided and ignored by other agents and given 
	/// less priority when agents are avoiding this agent. The value range is from 0 
	/// to 99 both inclusive, where 0 is the highest priority and 99 is the lowest.
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Avoidance Priority")]
	public sealed class SetAvoidancePriority : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The avoidance priority level from 0 - 99.
		/// </summary>
		[SerializeField]
		private IntParameter avoidancePriority;

		#region AbstractStateAction implemented
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// The value is passed through unchanged; nothing here clamps it to the 0 to 99 range,
			// so the parameter must already lie within it.
			Agent.avoidancePriority = avoidancePriority;
		}
		#endregion
	}
}
