/*
 * Copies the Animator's target rotation, as used by target matching, into a referenced quaternion
 * parameter on state entry. When everyFrame is enabled, each update call copies it again;
 * otherwise the entry value remains.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Target Rotation")]
	public sealed class GetTargetRotation : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter targetRotation;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.targetRotation.Value = this.animator.targetRotation;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.targetRotation.Value = this.animator.targetRotation;
			}
		}
	}
}
