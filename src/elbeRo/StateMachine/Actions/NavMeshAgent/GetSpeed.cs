using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets or sets the maximum movement speed when following a path.
	/// </summary>
	/// <remarks>
	/// If the agent is traveling along an off-mesh link, then the maximum speed will be based upon a combination of 
	/// speed and the area cost of the type of that off-mesh link. For example, if the agent is traveling along a "Jump" 
	/// type off-mesh link, then the speed will be multiplied by the entry in the NavMeshArea that most closely corresponds 
	/// to the Jump link in use (for example, "Walkable" type 0).
	/// </remarks>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Get Speed")]
	public sealed class GetSpeed : AbstractNavMeshAgentAction {
		/// <summary>
		/// The speed.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter result;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Reports the configured maximum speed, not how fast the agent moves right now;
		/// GetVelocity gives that. Read once on entry.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = Agent.speed;
		}

		/// <summary>
		/// Re-read each update only when everyFrame is set, so changes made by other actions are
		/// then tracked.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				result.Value = Agent.speed;
			}
		}
		#endregion
	}
}
