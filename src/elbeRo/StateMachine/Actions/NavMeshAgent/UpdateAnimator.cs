using UnityEngine;
using elbeRo.Extensions;

namespace elbeRo.StateMachine.Actions.NavMeshAgent
{
	/// <summary>
	/// For ease of use by seting the animator parameter "Forward" and "Angle" within an animation graph.
	/// To set, both parameters must exist within the animator controller.
	/// </summary>
	[AddComponentMenu("NavMeshAgent/NavMeshAgent: Update Animator")]
	public sealed class UpdateAnimator : AbstractNavMeshAgentAction
	{
		/// <summary>
		/// Read value on every frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;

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

		/// <summary>
		/// The angle response time.
		/// </summary>
		[SerializeField]
		private float angleResponseTime = 0.6f;

		#region AbstractStateAction implemented
		/// <summary>
		/// Hashes are recomputed and the Animator looked up on each entry; the Animator must sit on
		/// the same game object as the agent.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			forwardHash = UnityEngine.Animator.StringToHash(forwardParameterName);
			angleHash = UnityEngine.Animator.StringToHash(angleParameterName);

			cachedAnimator = Agent.GetComponent<UnityEngine.Animator>();
			UpdateAnimatorParameter();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if (everyFrame)
			{
				UpdateAnimatorParameter();
			}
		}
		#endregion

		private void UpdateAnimatorParameter()
		{
			// Forward is the desired velocity's length along the facing direction, so sideways
			// motion adds nothing: desired (2, 0, 2) with forward (0, 0, 1) gives 2.
			var projectedDesiredVelocity = Vector3.Project(Agent.desiredVelocity, Agent.transform.forward);
			var magnitude = projectedDesiredVelocity.magnitude;
			// Damping by the real frame time spreads each change over several frames.
			cachedAnimator.SetFloat(forwardHash, magnitude, forwardDampTime, Time.deltaTime);

			// The response time goes straight to the extension; its result drives the Angle
			// parameter with its own damp time.
			float angularVelocity = Agent.GetWeightedAngularVelocity(angleResponseTime);
			cachedAnimator.SetFloat(angleHash, angularVelocity, angleDampTime, Time.deltaTime);
		}
	}
}
