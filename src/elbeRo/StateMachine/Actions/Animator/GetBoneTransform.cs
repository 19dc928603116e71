/*
 * Publishes the GameObject of one humanoid bone, chosen by boneId, into a referenced GameObject
 * parameter on entry, and optionally on each update. Both paths go through GetHumanBoneGameObject,
 * so an unmapped bone gives the same result either way.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Bone Transform")]
	public sealed class GetBoneTransform : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private GameObjectParameter boneTransform;

		[SerializeField]
		private HumanBodyBones boneId;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.boneTransform.Value = this.GetHumanBoneGameObject(this.boneId);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.boneTransform.Value = this.GetHumanBoneGameObject(this.boneId);
			}
		}

		/// <summary>
		/// Animator.GetBoneTransform returns null when the bone is not mapped or the rig is not
		/// humanoid. Unity's overloaded != also treats a destroyed transform as null, so in either
		/// case the parameter receives null instead of the call throwing.
		/// </summary>
		private GameObject GetHumanBoneGameObject(HumanBodyBones boneId) {
			Transform boneTransform = this.animator.GetBoneTransform(boneId);

			return boneTransform != null ? boneTransform.gameObject : null;
		}
	}
}
