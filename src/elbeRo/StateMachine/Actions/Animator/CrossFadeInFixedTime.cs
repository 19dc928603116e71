/*
 * Starts a cross-fade measured in seconds to a named state when the owning state is entered, and
 * optionally repeats it on each update. As in the normalized-time variant, the name is hashed only
 * once per entry. Updates therefore depend on OnStateEnter having run first, and they do not see a
 * name changed mid-state.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Cross Fade In Fixed Time")]
	public sealed class CrossFadeInFixedTime : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Tooltip("The name of the destination state.")]
		private StringParameter stateName;

		[SerializeField]
		[Tooltip("Layer index containing the destination state.")]
		private IntParameter layer = -1;

		[SerializeField]
		[Tooltip("The duration of the transition. Value is in source state normalized time.")]
		private FloatParameter transitionDuration = 1.0f;

		[SerializeField]
		[Tooltip("The fixed time step.")]
		private FloatParameter fixedTime = 0.0f;

		[SerializeField]
		[Tooltip("Execute the action every frame.")]
		private bool everyFrame = false;
		#endregion

		private int stateNameHash;

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.stateNameHash = UnityEngine.Animator.StringToHash(this.stateName);
			this.animator.CrossFadeInFixedTime(this.stateNameHash, this.transitionDuration, this.layer, this.fixedTime);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.animator.CrossFadeInFixedTime(this.stateNameHash, this.transitionDuration, this.layer, this.fixedTime);
			}
		}
	}
}
