/*
 * Plays a failure sound when this body collides while its objective is active. The collision must
 * be with a collider of the target tag, or with anything when the tag is empty. The class is
 * marked obsolete.
 */
namespace CYVATRA.Show.Tricks
{
	using System;
	using elbeRo.Attributes;
	using elbeRo.Audio;
	using elbeRo.General;
	using UnityEngine;

	[Obsolete]
	[RequireComponent(typeof(Rigidbody), typeof(Objective))]
	[AddComponentMenu("CYVATRA/Show/Objective/ObjectiveHitBodyFail")]
	public sealed class ObjectiveHitBodyFail : CachedMonoBehaviour
	{
		[Tag]
		[SerializeField]
		public string targetTag = "Untagged";

		private Objective objective;

		// Unity message(s):
		void Start()
		{
			this.objective = GetComponent<Objective>();
		}

		void OnCollisionEnter(Collision collision)
		{
			if (this.objective && this.objective.IsActive)
			{
				// An empty tag matches every collider.
				if (string.IsNullOrEmpty(targetTag) || collision.collider.CompareTag(targetTag))
				{
					AudioManager.Play("hit_fail");
				}
			}
		}
	}
}
