/*
 * Copies the Animator's playback speed multiplier into a referenced float parameter on entry. When
 * everyFrame is set, each update call copies it again, so speed changes made while the state runs
 * show up.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Speed")]
	public sealed class GetSpeed : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter speed;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.speed.Value = this.animator.speed;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.speed.Value = this.animator.speed;
			}
		}
	}
}
