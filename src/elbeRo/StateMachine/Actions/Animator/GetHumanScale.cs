/*
 * Copies the Animator's humanoid scale factor into a referenced float parameter on state entry.
 * When everyFrame is enabled, each update call refreshes it; otherwise the entry value remains.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Human Scale")]
	public sealed class GetHumanScale : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter humanScale;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.humanScale.Value = this.animator.humanScale;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.humanScale.Value = this.animator.humanScale;
			}
		}
	}
}
