/*
 * Stores the Animator's avatar in a referenced object parameter once, on state entry. The value is
 * not refreshed while the state stays active.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Avatar")]
	public sealed class GetAvatar : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private ObjectParameter result;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.result.Value = this.animator.avatar;
		}
	}
}
