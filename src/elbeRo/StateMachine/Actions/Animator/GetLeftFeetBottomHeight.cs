/*
 * Copies the Animator's left foot bottom height into a referenced float parameter on state entry.
 * When everyFrame is enabled, it copies the value again on each update call instead of keeping the
 * entry value.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get LeftFeet Bottom Height")]
	public sealed class GetLeftFeetBottomHeight : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter bottomHeight;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.bottomHeight.Value = this.animator.leftFeetBottomHeight;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.bottomHeight.Value = this.animator.leftFeetBottomHeight;
			}
		}
	}
}
