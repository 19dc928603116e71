/*
 * Forwards NGUI OnScroll wheel events to a UIScrollView, taking the nearest one in the parents
 * when none is assigned. ShouldMove applies the view's disableDragIfFits rule, so scrolling only
 * happens when content spills past the clip region on a movable axis.
 */
using elbeRo.General;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("elbeRo/UI/Scroll ScrollView")]
	public class UIScrollScrollView : CachedMonoBehaviour
	{
		[SerializeField] public UIScrollView scrollView;
		
		UIScrollView internalScrollView;
		bool autoFind = false;
		/// <summary>
		/// Keeps OnEnable from searching before Start has run.
		/// </summary>
		bool started = false;
		
		void Start ()
		{
			started = true;
			FindScrollView();
		}

		protected override void OnEnable ()
		{
			base.OnEnable();
			if (started && (autoFind || internalScrollView == null))
				FindScrollView();
		}

		void FindScrollView () 
		{
			var sv = NGUITools.FindInParents<UIScrollView>(this.cachedTransform);

			// Replaces the reference when none is set, or when it was auto-found and the parent
			// view has changed; a hand-assigned different view is kept.
			if (scrollView == null || (autoFind && sv != scrollView))
			{
				scrollView = sv;
				autoFind = true;
			}
			else if (scrollView == sv)
			{
				// A hand-assigned view that is also the parent view is treated as auto-found, so
				// later reparenting updates it.
				autoFind = true;
			}
			internalScrollView = scrollView;
		}

		void OnScroll (float delta)
		{
			if (scrollView && NGUITools.GetActive(this) && ShouldMove(scrollView)) scrollView.Scroll(delta);
		}
		
		bool ShouldMove (UIScrollView scrollView)
		{
			if (!scrollView.disableDragIfFits) return true;

			var clip = scrollView.panel.finalClipRegion;
			var b = scrollView.bounds;

			// Half extents of the clip; a zero size falls back to the full screen size. Example:
			// clip.x 0 and clip.z 400 give hw 200, so content with min.x −250 overflows.
			var hw = clip.z != 0f ? clip.z * 0.5f : Screen.width;
			var hh = clip.w != 0f ? clip.w * 0.5f : Screen.height;
			
			if (scrollView.canMoveHorizontally)
			{
				// Horizontal overflow returns at once, and the vertical check is skipped.
				if (b.min.x < clip.x - hw || b.max.x > clip.x + hw) return scrollView.shouldMoveHorizontally;
			}
			
			if (scrollView.canMoveVertically)
			{
				if (b.min.y < clip.y - hh || b.max.y > clip.y + hh) return scrollView.shouldMoveVertically;
			}

			return false;
		}
	}
}
