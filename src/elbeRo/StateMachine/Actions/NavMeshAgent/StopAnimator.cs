using UnityEngine;
using elbeRo.Extensions;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// Stops movement and resets animator.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Stop Animator")]
	public sealed class StopAnimator : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// The animator.
		/// </summary>
		private UnityEngine.Animator cachedAnimator;
		
		/// <summary>
		/// The hash.
		/// </summary>
		private int forwardHash;
		
		/// <summary>
		/// The angle hash.
		/// </summary>
		private int angleHash;

		/// <summary>
		/// The forward parameter.
		/// </summary>
		[SerializeField]
		private string forwardParameterName = "Forward";
		
		/// <summary>
		/// The forward damp time.
		/// </summary>
		[SerializeField]
		private float forwardDampTime = 0.15f;
		
		/// <summary>
		/// The angle parameter.
		/// </summary>
		[SerializeField]
		private string angleParameterName = "Angle";
		
		/// <summary>
		/// The angle damp time.
		/// </summary>
		[SerializeField]
		private float angleDampTime = 0.15f;

		#region AbstractStateAction implemented
		/// <summary>
		/// Hashes and the Animator are resolved on every entry, so renamed parameters take effect
		/// then; the Animator must sit on the agent's game object.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			forwardHash = UnityEngine.Animator.StringToHash(forwardParameterName);
			angleHash = UnityEngine.Animator.StringToHash(angleParameterName);

			cachedAnimator = Agent.GetComponent<UnityEngine.Animator>();
			UpdateAnimatorParameter();
		}
		#endregion

		private void UpdateAnimatorParameter()
		{
			// A delta of 1 s, far above the 0.15 s damp time, pulls each value close to zero in
			// this single call instead of easing over frames.
			cachedAnimator.SetFloat(forwardHash, 0.0f, forwardDampTime, 1f);
			cachedAnimator.SetFloat(angleHash, 0.0f, angleDampTime, 1f);
		}
	}
}
