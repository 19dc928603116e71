/*
 * Copies the Animator's angular velocity into a referenced Vector3 parameter once, on state entry.
 * It has no per-frame option, so the parameter keeps the value it had at entry.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Angular Velocity")]
	public sealed class GetAngularVelocity : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private Vector3Parameter result;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.result.Value = this.animator.angularVelocity;
		}
	}
}
