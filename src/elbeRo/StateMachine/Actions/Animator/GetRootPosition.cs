/*
 * Copies the Animator's root position into a referenced Vector3 parameter on entry. When
 * everyFrame is set, it copies it again on each update call, so the parameter keeps following the
 * root while the state stays active.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Root Position")]
	public sealed class GetRootPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter rootPosition;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.rootPosition.Value = this.animator.rootPosition;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.rootPosition.Value = this.animator.rootPosition;
			}
		}
	}
}
