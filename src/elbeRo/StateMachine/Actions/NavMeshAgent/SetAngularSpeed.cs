using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Gets or sets the maximum turning speed in (deg/s) while following a path.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Set Angular Speed")]
	public sealed class SetAngularSpeed : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The maximum turning speed in (deg/s) while following a path.
		/// </summary>
		[SerializeField]
		private FloatParameter angularSpeed;

		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

		#region AbstractStateAction implemented
		/// <summary>
		/// The parameter's current value is converted to float implicitly and applied once on
		/// entry, in degrees per second.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Agent.angularSpeed = angularSpeed;
		}

		/// <summary>
		/// Reapplying each update lets a changing parameter drive the turn rate; everyFrame is off
		/// by default.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				Agent.angularSpeed = angularSpeed;
			}
		}
		#endregion
	}
}
