/*
 * Writes the world-space position of the chosen IK hint into a referenced Vector3 parameter. It
 * does this once on state entry and, when everyFrame is set, again on each update call. The hint
 * to query is fixed by the serialized field and is not a parameter, so it can only be changed in
 * the inspector.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	/// <summary>
	///  Returns the position of the specified IK hint in world space.
	/// </summary>
	[AddComponentMenu("Animator/Animator: Get IK Hint Position")]
	public sealed class GetIKHintPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Tooltip("The AvatarIKHint that is set.")]
		private AvatarIKHint hint;

		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The position in world space.")]
		private Vector3Parameter position;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.position.Value = this.animator.GetIKHintPosition(this.hint);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.position.Value = this.animator.GetIKHintPosition(this.hint);
			}
		}
	}
}
