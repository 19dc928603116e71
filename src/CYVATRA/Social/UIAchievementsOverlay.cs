/*
 * Shows a banner for each completed achievement whose event asks for a notification. The handler
 * looks the achievement up in the achievements manager, and Show slides the banner in from an
 * offset. A coroutine then waits displayTime, and WaitAndHide slides the banner back out and
 * deactivates it. Achievements that arrive while the banner is active wait in a queue, and each
 * completed hide starts the next one, so banners appear one at a time in arrival order. The
 * resting position is captured once in Awake, and every tween is measured against it.
 */
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Social
{
    public class UIAchievementsOverlay : CachedMonoBehaviour, IModalDialog
	{
		[SerializeField]
        private UILabel label;
		[SerializeField]
		private UISprite image;
		[SerializeField]
		private float displayTime;
		[SerializeField]
		private AudioClip sound;
		[SerializeField]
		private Transform tweenRoot;
		/// <summary>
		/// Displacement added to the resting position: the banner slides in from, and back out to,
		/// the resting position plus this vector.
		/// </summary>
		[SerializeField]
		private Vector3 offset;
		[SerializeField]
		private GoEaseType easeInType;
		[SerializeField]
		private GoEaseType easeOutType;
		[SerializeField]
		private GameObject gameCenterImage;
		[SerializeField]
		private GameObject gameServicesImage;
		[SerializeField]
		private GameObject gameCircleImage;

        public event Action<elbeRo.UI.Window.IWindow> OnActivationCompleted;
        public event Action<elbeRo.UI.Window.IWindow> OnDeactivationCompleted;
		private Vector3 initialLocalPosition;
		private elbeRo.General.Coroutine hideCoroutine;
		/// <summary>
		/// Achievements received while the banner is visible; one is taken off per finished hide,
		/// first in, first out.
		/// </summary>
		private Queue<SerializedAchievement> items = new Queue<SerializedAchievement>();

		public bool IsHiding
		{
			get { return gameObject.IsActive(); }
		}


        public bool IsActive
		{
			get { return gameObject.IsActive(); }
		}


        public bool UseBackButton
		{
			get { return false; }
		}

        public UnityEngine.Object Object
		{
			get { return gameObject; }
		}

		
		public bool IsPending
		{
			get { return false; }
		}
		

		protected override void Awake()
		{
			base.Awake();

			if (!tweenRoot)
			{
				tweenRoot = cachedTransform;
			}

			// Captured before any tween runs, so every show starts from the same resting point
			// even if an earlier tween was interrupted.
			initialLocalPosition = tweenRoot.localPosition;

			NGUITools.SetActive(gameObject, false);

			// Subscribed here and removed in OnDestroy, so events still arrive while the object is
			// deactivated between banners.
			EventSystem.Instance.AddListener<AchievementEvent>(HandleAchievementEvent);
		}


		protected void OnDestroy()
		{
			EventSystem.Instance.RemoveListener<AchievementEvent>(HandleAchievementEvent);
		}

        public void SetInteractable(bool interactable) { }

		private void HandleAchievementEvent(AchievementEvent ev)
		{
			if (ev.Completed && ev.ShouldDisplayNotification && CYVATRAAchievementsManager.Instance)
			{
				IAchievement achievement = CYVATRAAchievementsManager.Instance.GetAchievement(a => a.AchievementsId == ev.AchievementId);

				// Achievements whose report is still pending are neither shown nor queued.
				if (achievement != null && !achievement.IsReportPending)
				{
					Show((SerializedAchievement)achievement);
				}
			}
		}

		private void Show(SerializedAchievement achievement)
		{
			// The object stays active from the start of the slide-in until the slide-out finishes,
			// so a new achievement waits in the queue for that whole span.
			if (gameObject.IsActive())
			{
				items.Enqueue(achievement);
				return;
			}

			Debug.Log("Achievements Notification - " + achievement.AchievementsId);

			NGUITools.SetActive(gameObject, true);

			AudioManager.PlayOneShot(sound);

			UpdateData(achievement);

			Go.killAllTweensWithTarget(tweenRoot);

			tweenRoot.localPosition = initialLocalPosition;

			// Go.from animates from resting position plus offset back to the resting position over
			// one second; the display timer starts only when this tween completes.
			Go.from(tweenRoot, 1f, new GoTweenConfig().localPosition(offset + initialLocalPosition).setEaseType(easeInType).onComplete(goTween =>
			{
				hideCoroutine = elbeRo.General.Coroutine.Create(WaitAndHide(displayTime), true);
			}));
		}

		private IEnumerator WaitAndHide(float delay)
		{
			yield return new WaitForSeconds(delay);

			Go.killAllTweensWithTarget(tweenRoot);

			Go.to(tweenRoot, 1f, new GoTweenConfig().localPosition(offset + initialLocalPosition).setEaseType(easeOutType).onComplete(goTween =>
			{
				NGUITools.SetActive(gameObject, false);

				// Show runs here after the object has been deactivated, so the dequeued item is
				// displayed instead of being queued again.
				if (items.Count > 0)
				{
					var item = items.Dequeue();
					Show(item);
				}
			}));
		}

		private void UpdateData(SerializedAchievement achievement)
		{
			if (!CYVATRAAchievementsManager.Instance)
			{
				UnityEngine.Debug.LogWarning("CYVATRAAchievementsManager.Instance == null");
			}

			if (label)
			{
				label.text = Localizer.Get(achievement.Title);
			}
			if (gameCenterImage)
			{
				NGUITools.SetActive(gameCenterImage, false);
			}
			if (gameServicesImage)
			{
				NGUITools.SetActive(gameServicesImage, true);
			}
			if (gameCircleImage)
			{
				NGUITools.SetActive(gameCircleImage, false);
			}
		}
	}
}
