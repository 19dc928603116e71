/*
 * Copies the Animator's target position, as used by target matching, into a referenced Vector3
 * parameter on entry. With everyFrame set, each update call refreshes it instead of keeping the
 * entry value.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Target Position")]
	public sealed class GetTargetPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter targetPosition;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.targetPosition.Value = this.animator.targetPosition;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.targetPosition.Value = this.animator.targetPosition;
			}
		}
	}
}
