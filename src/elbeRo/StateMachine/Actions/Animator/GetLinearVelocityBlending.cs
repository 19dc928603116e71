/*
 * Copies whether the Animator has linear velocity blending turned on into a referenced bool
 * parameter on entry. When everyFrame is set, the flag is refreshed on each update, so toggles
 * made while the state runs are picked up.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Linear Velocity Blending")]
	public sealed class GetLinearVelocityBlending : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private BoolParameter linearVelocityBlending;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.linearVelocityBlending.Value = this.animator.linearVelocityBlending;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.linearVelocityBlending.Value = this.animator.linearVelocityBlending;
			}
		}
	}
}
