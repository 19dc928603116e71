namespace CYVATRA.Show.Tricks
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Grows the obstacle from nothing to its scale when it is created with a tween, and shrinks
	/// it away when it is removed. Other tricks wait for OnTweenComplete before they start
	/// moving; without a tween it completes as soon as the obstacle is created.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/ObstacleEffectTweenScale")]
	public sealed class ObstacleEffectTweenScale : ObstacleEffect
	{
		public event Action OnTweenComplete;

		[SerializeField]
		private float duration = 0.5f;

		[SerializeField]
		private GoEaseType easeType = GoEaseType.BackOut;

		private GoTween tween;

		public bool IsTweening
		{
			get { return tween != null; }
		}

		protected override void OnCreate(bool tween)
		{
			if (!tween)
			{
				Complete();
				return;
			}

			Vector3 scale = cachedTransform.localScale;
			Go.killAllTweensWithTarget(cachedTransform);
			cachedTransform.localScale = Vector3.zero;
			this.tween = Go.to(cachedTransform, duration, new GoTweenConfig()
				.scale(scale)
				.setEaseType(easeType)
				.onComplete(t =>
				{
					this.tween = null;
					Complete();
				}));
		}

		protected override void OnRemove(bool tween)
		{
			Go.killAllTweensWithTarget(cachedTransform);
			this.tween = null;

			if (!tween)
			{
				Destroy(gameObject);
				return;
			}

			this.tween = Go.to(cachedTransform, duration, new GoTweenConfig()
				.scale(Vector3.zero)
				.setEaseType(GoEaseType.BackIn)
				.onComplete(t => Destroy(gameObject)));
		}

		private void OnDestroy()
		{
			Go.killAllTweensWithTarget(cachedTransform);
		}

		private void Complete()
		{
			if (OnTweenComplete != null)
			{
				OnTweenComplete();
			}
		}
	}
}
