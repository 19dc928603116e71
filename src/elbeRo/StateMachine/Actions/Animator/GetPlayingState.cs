/*
 * Publishes the full-path hash of the state currently playing on one Animator layer into a
 * referenced int parameter, on entry and, with everyFrame set, on each update.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Get Playing State")]
	public sealed class GetPlayingState : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		private bool everyFrame = false;

		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private IntParameter result;

		[SerializeField]
		public IntParameter layer = 0;

		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			AnimatorStateInfo stateInfo = this.animator.GetCurrentAnimatorStateInfo(this.layer);
			// The full-path hash covers both layer and state, so a value to compare it with must
			// be built with Animator.StringToHash from the full path, such as "Base Layer.Idle",
			// not from the bare state name.
			this.result.Value = stateInfo.fullPathHash;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				AnimatorStateInfo stateInfo = this.animator.GetCurrentAnimatorStateInfo(this.layer);
				this.result.Value = stateInfo.fullPathHash;
			}
		}
	}
}
