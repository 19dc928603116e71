/*
 * Copies the Animator's stabilize-feet flag into a referenced bool parameter on state entry. When
 * everyFrame is enabled, each update call refreshes it, so a flag changed while the state is
 * active is picked up.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Stabilize Feet")]
	public sealed class GetStabilizeFeet : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private BoolParameter stabilizeFeet;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.stabilizeFeet.Value = this.animator.stabilizeFeet;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.stabilizeFeet.Value = this.animator.stabilizeFeet;
			}
		}
	}
}
