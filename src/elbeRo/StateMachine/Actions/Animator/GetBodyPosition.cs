/*
 * Reads the Animator's body position into a referenced Vector3 parameter on state entry. When
 * everyFrame is set, it reads the position again on each update call, so the parameter tracks the
 * pose instead of holding only the entry snapshot.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Body Position")]
	public sealed class GetBodyPosition : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private Vector3Parameter bodyPosition;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.bodyPosition.Value = this.animator.bodyPosition;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.bodyPosition.Value = this.animator.bodyPosition;
			}
		}
	}
}
