using elbeRo.General;
using UnityEngine;

namespace CYVATRA.Show
{
	/// <summary>
	/// A trainer figure. Its Animator picks the clip from the integer parameter "Animation",
	/// which holds the TrainerAnimation value, so the enum's numbering is part of the contract.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Trainer")]
	public sealed class Trainer : CachedMonoBehaviour, ITrainer
	{
		private static readonly int AnimationParameter = Animator.StringToHash("Animation");

		/// <summary>
		/// Found among the children when not set.
		/// </summary>
		[SerializeField]
		private Animator animator;

		protected override void Awake()
		{
			base.Awake();

			if (!animator)
			{
				animator = GetComponentInChildren<Animator>();
			}
		}

		public void PlayAnimation(TrainerAnimation animation)
		{
			if (animator)
			{
				animator.SetInteger(AnimationParameter, (int)animation);
			}
		}
	}
}
