/*
 * Copies the Animator's feet pivot blend value into a referenced float parameter on state entry.
 * When everyFrame is set, each update call copies it again, keeping the parameter current while
 * the state stays active.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Feet Pivot Active")]
	public sealed class GetFeetPivotActive : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter feetPivotActive;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.feetPivotActive.Value = animator.feetPivotActive;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.feetPivotActive.Value = animator.feetPivotActive;
			}
		}
	}
}
