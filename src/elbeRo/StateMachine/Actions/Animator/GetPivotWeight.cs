/*
 * Reads the Animator's pivot weight into a referenced float parameter on entry. When everyFrame is
 * set, each update call reads it again, so the parameter follows changes while the state is
 * active.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Pivot Weight")]
	public sealed class GetPivotWeight : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter pivotWeight;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.pivotWeight.Value = this.animator.pivotWeight;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.pivotWeight.Value = this.animator.pivotWeight;
			}
		}
	}
}
