/*
 * Starts an Animator cross-fade to a named state when the owning state is entered, and can repeat
 * the same call on each update. The state name is hashed only on entry and updates reuse that
 * hash. OnStateEnter therefore has to run before OnStateUpdated, and a name changed while the
 * state is active takes effect only on the next entry.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Cross Fade")]
	public sealed class CrossFade : AbstractAnimatorAction {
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
		[Tooltip("The normalized time step for the cross fade.")]
		private float normalizedTime = float.NegativeInfinity;

		[SerializeField]
		[Tooltip("Execute the action every frame.")]
		private bool everyFrame = false;
		#endregion

		/// <summary>
		/// Cached on entry so that repeated update calls avoid hashing the same string again.
		/// </summary>
		private int stateNameHash;

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.stateNameHash = UnityEngine.Animator.StringToHash(this.stateName);
			this.animator.CrossFade(this.stateNameHash, this.transitionDuration, this.layer, this.normalizedTime);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.animator.CrossFade(this.stateNameHash, this.transitionDuration, this.layer, this.normalizedTime);
			}
		}
	}
}
