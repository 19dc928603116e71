using System.Collections;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.UI
{
	/// <summary>
	/// The tutorial finger over the whole UI. Show points it at a button (following the button
	/// every frame) or leaves it where the caller put it, e.g. to run it along a path; Hide fades
	/// it out. The finger's graphics are children of this object, which itself stays active so
	/// that Instance always finds it.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/UIFingerOverlay")]
	public sealed class UIFingerOverlay : MonoBehaviourSingleton<UIFingerOverlay>
	{
		/// <summary>
		/// Applied by mirroring the local scale: Left negates x, Top negates y.
		/// </summary>
		public enum Orientation
		{
			BottomRight,
			BottomLeft,
			TopRight,
			TopLeft
		}

		/// <summary>
		/// Where the finger sits on its target: the centre or half the target's size off it.
		/// </summary>
		public enum Offset
		{
			None,
			Right,
			Left,
			Top,
			Bottom
		}

		/// <summary>
		/// Default is the still finger, Pushing the one tapping its target.
		/// </summary>
		public enum FingerAnimation
		{
			Default,
			Pushing
		}

		[SerializeField]
		private UIWidget defaultFinger;

		[SerializeField]
		private UIWidget pushingFinger;

		[SerializeField]
		private float scale = 1f;

		[SerializeField]
		private float fadeTime = 0.5f;

		private UIWidget shownFinger;
		private GoTween alphaTween;
		private elbeRo.General.Coroutine hideCoroutine;

		private GameObject target;
		private UIWidget targetWidget;
		private Offset targetOffset;

		/// <summary>
		/// The overlay belongs to the UI of its scene.
		/// </summary>
		protected override bool DoNotDestroyOnLoad
		{
			get { return false; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			SetFinger(null);
		}

		/// <summary>
		/// Shows the finger where it is, without a target.
		/// </summary>
		public static void Show(Orientation orientation, FingerAnimation animation = FingerAnimation.Default, bool showMask = false)
		{
			UIFingerOverlay overlay = Instance;
			if (overlay)
			{
				overlay.ShowInternal(null, Offset.None, orientation, animation);
			}
		}

		/// <summary>
		/// Shows the finger on go and keeps it there while go moves. A null go is ignored.
		/// </summary>
		public static void Show(GameObject go, Offset offset, Orientation orientation, FingerAnimation animation)
		{
			UIFingerOverlay overlay = Instance;
			if (overlay && go)
			{
				overlay.ShowInternal(go, offset, orientation, animation);
			}
		}

		/// <summary>
		/// Fades the finger out, or hides it at once.
		/// </summary>
		public static void Hide(bool immediately = false)
		{
			UIFingerOverlay overlay = Instance;
			if (overlay)
			{
				overlay.HideInternal(immediately);
			}
		}

		private void ShowInternal(GameObject go, Offset offset, Orientation orientation, FingerAnimation animation)
		{
			CancelAll();

			float x = (orientation == Orientation.BottomLeft || orientation == Orientation.TopLeft) ? -scale : scale;
			float y = (orientation == Orientation.TopRight || orientation == Orientation.TopLeft) ? -scale : scale;
			cachedTransform.localScale = new Vector3(x, y, scale);

			target = go;
			targetWidget = go ? go.GetComponentInChildren<UIWidget>() : null;
			targetOffset = offset;
			FollowTarget();

			SetFinger(animation == FingerAnimation.Pushing ? pushingFinger : defaultFinger);
			if (shownFinger)
			{
				alphaTween = TweenAlpha(shownFinger, 0f, 1f);
			}
		}

		private void HideInternal(bool immediately)
		{
			CancelAll();

			if (!immediately && shownFinger && shownFinger.gameObject.activeInHierarchy)
			{
				hideCoroutine = elbeRo.General.Coroutine.Create(FadeAndHide());
			}
			else
			{
				SetFinger(null);
				target = null;
			}
		}

		private IEnumerator FadeAndHide()
		{
			// The target is followed during the fade.
			alphaTween = TweenAlpha(shownFinger, shownFinger.alpha, 0f);
			yield return new WaitForSeconds(fadeTime);

			hideCoroutine = null;
			SetFinger(null);
			target = null;
		}

		private void SetFinger(UIWidget finger)
		{
			shownFinger = finger;
			if (defaultFinger)
			{
				NGUITools.SetActive(defaultFinger.gameObject, defaultFinger == finger);
			}
			if (pushingFinger)
			{
				NGUITools.SetActive(pushingFinger.gameObject, pushingFinger == finger);
			}
		}

		private GoTween TweenAlpha(UIWidget widget, float from, float to)
		{
			widget.alpha = from;
			return Go.to(widget, fadeTime, new GoTweenConfig().floatProp("alpha", to));
		}

		private void CancelAll()
		{
			if (alphaTween != null)
			{
				alphaTween.destroy();
				alphaTween = null;
			}

			if (hideCoroutine != null)
			{
				hideCoroutine.KillCoroutine();
				hideCoroutine = null;
			}
		}

		private void Update()
		{
			FollowTarget();
		}

		/// <summary>
		/// Takes the target's world x and y, keeps its own z, then shifts by half the target
		/// widget's size in local space.
		/// </summary>
		private void FollowTarget()
		{
			if (!target)
			{
				return;
			}

			Vector3 position = cachedTransform.position;
			position.x = target.transform.position.x;
			position.y = target.transform.position.y;
			cachedTransform.position = position;

			if (targetWidget)
			{
				Vector3 offset = Vector3.zero;
				switch (targetOffset)
				{
					case Offset.Right:
						offset.x = targetWidget.transform.localScale.x * 0.5f;
						break;
					case Offset.Left:
						offset.x = -targetWidget.transform.localScale.x * 0.5f;
						break;
					case Offset.Top:
						offset.y = -targetWidget.transform.localScale.y * 0.5f;
						break;
					case Offset.Bottom:
						offset.y = targetWidget.transform.localScale.y * 0.5f;
						break;
				}
				cachedTransform.localPosition += offset;
			}
		}
	}
}
