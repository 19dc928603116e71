/*
 * Copies the Animator's current pivot position into a referenced Vector3 parameter on state entry.
 * With everyFrame enabled, each update call copies it again; otherwise the parameter keeps the
 * entry value.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Pivot Position")]
	public sealed class GetPivotPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter pivotPosition;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.pivotPosition.Value = this.animator.pivotPosition;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.pivotPosition.Value = this.animator.pivotPosition;
			}
		}
	}
}
