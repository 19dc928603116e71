/*
 * Copies the Animator's velocity into a referenced Vector3 parameter on state entry. With
 * everyFrame set, each update call copies it again, so the parameter tracks movement while the
 * state runs.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Velocity")]
	public sealed class GetVelocity : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter velocity;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.velocity.Value = this.animator.velocity;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.velocity.Value = this.animator.velocity;
			}
		}
	}
}
