/*
 * Reads the Animator's gravity weight into a referenced float parameter, stored in the field named
 * feetPivotActive, on entry. With everyFrame set, it reads the weight again on each update call.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Gravity Weight")]
	public sealed class GetGravityWeight : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter feetPivotActive;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.feetPivotActive.Value = this.animator.gravityWeight;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.feetPivotActive.Value = this.animator.gravityWeight;
			}
		}
	}
}
