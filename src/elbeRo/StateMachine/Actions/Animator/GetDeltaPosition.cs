/*
 * Copies the Animator's per-frame root motion position change into a referenced Vector3 parameter
 * on entry. When everyFrame is set, it copies it again on each update, so the parameter can follow
 * the motion while the state runs.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Delta Position")]
	public sealed class GetDeltaPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter deltaPosition;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.deltaPosition.Value = this.animator.deltaPosition;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.deltaPosition.Value = animator.deltaPosition;
			}
		}
	}
}
