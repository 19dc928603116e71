/*
 * Copies the Animator's root rotation into a referenced quaternion parameter on state entry. With
 * everyFrame enabled, each update call refreshes it; otherwise the parameter holds the rotation
 * from entry.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Root Rotation")]
	public sealed class GetRootRotation : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter rootRotation;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.rootRotation.Value = this.animator.rootRotation;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.rootRotation.Value = this.animator.rootRotation;
			}
		}
	}
}
