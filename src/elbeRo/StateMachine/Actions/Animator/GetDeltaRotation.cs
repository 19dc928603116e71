/*
 * Copies the Animator's per-frame root motion rotation change into a referenced quaternion
 * parameter on entry. With everyFrame enabled, it refreshes that value on each update call instead
 * of keeping the entry snapshot.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Delta Rotation")]
	public sealed class GetDeltaRotation : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter deltaRotation;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.deltaRotation.Value = this.animator.deltaRotation;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.deltaRotation.Value = this.animator.deltaRotation;
			}
		}
	}
}
