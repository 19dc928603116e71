/*
 * Writes the world-space position of the selected IK goal into a referenced Vector3 parameter on
 * entry, and on each update when everyFrame is set. The goal comes from a plain serialized enum,
 * so it cannot be driven from another parameter at runtime.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	/// <summary>
	///  Returns the position of an IK goal in world space.
	/// </summary>
	[AddComponentMenu("Animator/Animator: Get IK Position")]
	public sealed class GetIKPosition : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Tooltip("The AvatarIKGoal that is set.")]
		private AvatarIKGoal goal;

		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The position in world space.")]
		private Vector3Parameter position;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.position.Value = this.animator.GetIKPosition(this.goal);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.position.Value = this.animator.GetIKPosition(this.goal);
			}
		}
	}
}
