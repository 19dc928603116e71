/*
 * Represents a scene obstacle that is removed by fading. FadeAndDestroy marks its trick id as no
 * longer new in player prefs and fades any attached target indicator. After fadeDelay it
 * broadcasts messages through its hierarchy so that child effect components run their removal.
 * While enabled, the delay pauses and resumes with game pause events, and it is killed on destroy.
 */
namespace CYVATRA.Show.Tricks
{
	using System.Collections;
	using CYVATRA.UI;
	using elbeRo.EventSystems;
	using elbeRo.EventSystems.Events;
	using elbeRo.General;
    using elbeRo.Platform;
    using UnityEngine;
	using Coroutine = elbeRo.General.Coroutine;

	[AddComponentMenu("CYVATRA/Show/Obstacle")]
	public class Obstacle : CachedMonoBehaviour
	{
		[SerializeField]
		public int id;

		[HideInInspector]
		public UITargetIndicator indicator = null;

		public float FadeDelay
		{
			get { return this.fadeDelay; }
		}

		[SerializeField]
		protected float fadeDelay = 0.5f;

		protected Coroutine dissolveCoroutine;

		protected override void OnEnable()
		{
			base.OnEnable();

			EventSystem.Instance.AddListener<GamePauseEvent>(this.HandleGamePauseEvent);
		}

		private void OnDisable()
		{
			EventSystem.Instance.RemoveListener<GamePauseEvent>(this.HandleGamePauseEvent);
		}

		private void OnDestroy()
		{
			if (this.dissolveCoroutine != null)
			{
				this.dissolveCoroutine.KillCoroutine();
				this.dissolveCoroutine = null;
			}
		}

		public void FadeAndDestroy(bool success)
		{
			// The key is built from the id; e.g. id 3 gives "IsNewTrick3".
			PlayerPrefsManager.SetBool("IsNewTrick" + this.id, false);


			if (this.indicator)
			{
				// On success the indicator gets 0 and a sparkle; on failure it gets 2.
				if (success)
				{
					this.indicator.FadeAndDestroy(0.0f);
					this.indicator.Sparkle();
				}
				else
				{
					this.indicator.FadeAndDestroy(2.0f);
				}
			}

			// Calling again restarts the delay instead of running two removals.
			if (this.dissolveCoroutine != null)
			{
				this.dissolveCoroutine.KillCoroutine();
				this.dissolveCoroutine = null;
			}

			this.dissolveCoroutine = Coroutine.Create(
				WaitAndDissolve(this.fadeDelay),
				true,
				null);
		}

		protected virtual IEnumerator WaitAndDissolve(float delay)
		{
			yield return new WaitForSeconds(delay);

			// OnObstacleFading goes out first without an argument, then OnRemove(true).
			// DontRequireReceiver lets children without handlers ignore both.
			this.gameObject.BroadcastMessage("OnObstacleFading", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("OnRemove", true, SendMessageOptions.DontRequireReceiver);

			this.dissolveCoroutine = null;
		}

		private void HandleGamePauseEvent(GamePauseEvent ev)
		{
			if (this.dissolveCoroutine != null)
			{
				if (ev.Paused)
				{
					this.dissolveCoroutine.Pause();
				}
				else
				{
					this.dissolveCoroutine.Continue();
				}
			}
		}
	}
}
