/*
 * Reads the Animator's body rotation into a referenced quaternion parameter on state entry. With
 * everyFrame set, each update call refreshes it; otherwise the parameter keeps the rotation from
 * the moment of entry.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Body Rotation")]
	public sealed class GetBodyRotation : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter bodyRotation;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.bodyRotation.Value = this.animator.bodyRotation;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.bodyRotation.Value = this.animator.bodyRotation;
			}
		}
	}
}
