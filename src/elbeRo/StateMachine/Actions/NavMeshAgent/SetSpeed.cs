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
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Speed")]
	public sealed class SetSpeed : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The speed.
		/// </summary>
		[SerializeField]
		private FloatParameter speed;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// Sets the maximum speed the agent may reach on its path, not an instant velocity; the
		/// agent accelerates toward it.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.speed = speed;
		}

		/// <summary>
		/// With everyFrame the speed follows the parameter every update, so other actions can vary
		/// it over time.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				Agent.speed = speed;
			}
		}
		#endregion
	}
}
