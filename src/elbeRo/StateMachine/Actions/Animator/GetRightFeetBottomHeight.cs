/*
 * Copies the Animator's right foot bottom height into a referenced float parameter on state entry.
 * When everyFrame is enabled, each update call refreshes it instead of leaving the value from
 * entry.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Right Feet Bottom Height")]
	public sealed class GetRightFeetBottomHeight : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private FloatParameter bottomHeight;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.bottomHeight.Value = this.animator.rightFeetBottomHeight;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.bottomHeight.Value = this.animator.rightFeetBottomHeight;
			}
		}
	}
}
