/*
 * Slides UI bars vertically between their local origin and a target height with Go tweens. Each
 * bar enables its parent UIPanel while shown. Each MovieBar registers itself with the MovieBars
 * singleton in Awake and unregisters in OnDestroy. The singleton applies FadeIn, FadeOut, Show and
 * Hide to every registered bar. For fades with a callback, it keeps a set of bars still moving for
 * each callback and runs the callback when that set empties. Bars begin inactive with their panel
 * disabled, and a level load snaps any bar that is still enabled back to the origin.
 */
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Singleton;
using elbeRo.Utilities;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CYVATRA.UI
{
    /// <summary>
    	/// Movie bar.
    	/// </summary>
    	[AddComponentMenu("EvdaTia/UI/MovieBar")]
    	public class MovieBar : UIBase
    	{
    		#region Public member fields
    
            /// <summary>
            /// Local y offset reached by a normal fade in or Show; for a full fade in or Show, only
            /// its sign is used, to pick up or down.
            /// </summary>
            public float target = 0f;
    		
		#endregion

		#region Private / Protected member fields
        private UIPanel panel;
		#endregion
		
		#region Public member properties

		public bool IsVisible
		{
			// Both are required: an active bar whose panel is disabled is not drawn and counts as
			// not visible.
			get { return cachedGameObject.activeInHierarchy && panel.enabled; }
		}  

		#endregion

		#region Monobehaviour callbacks

        /// <summary>
        /// Units per second along the local y path, used by both fades to turn distance into tween
        /// duration.
        /// </summary>
        public float speed = 1f;

        protected override void Awake()
        {
            base.Awake();

            // Registering before deactivating keeps the bar reachable through MovieBars while it
            // is inactive.
            MovieBars.Add(this);

            NGUITools.SetActive(gameObject, false);
            // The panel may be absent; every use below checks it first.
            panel = gameObject.GetComponentInParent<UIPanel>();
			if (panel)
			{
				panel.enabled = false;
			}
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Only bars that are enabled react to a level load, because the handler is removed in
            // OnDisable.
            SceneUtility.OnStartLoadLevel += HandleOnStartLoadLevel;
        }

        protected override void OnDisable()
        {
            SceneUtility.OnStartLoadLevel -= HandleOnStartLoadLevel;

            // Stops any slide so no tween keeps moving the transform of a disabled bar.
            Go.killAllTweensWithTarget(cachedTransform);

            base.OnDisable();
        }

        private void HandleOnStartLoadLevel(string levelName)
        {
            if (!CachedMonoBehaviour.IsApplicationShuttingDown)
            {
                Go.killAllTweensWithTarget(cachedTransform);
                // Snaps back to the resting origin so a bar does not carry an old offset into the
                // next level.
                cachedTransform.localPosition = Vector3.zero;
            }
        }

        public void FadeIn(bool full = false, Action<MovieBar, object> onFinished = null, object param = null)
        {   

            try
            {
                if (panel)
                {
                    panel.enabled = true;
                }

                // For a full fade, with activeHeight 720 and target -40 the goal is y = -360.
                // Unity's Mathf.Sign returns 1 for 0, so a target of 0 slides up by 360.
                Vector3 targetPosition = Vector3.up * (!full ? target : UIBase.Root.activeHeight * 0.5f * Mathf.Sign(target));
                float distance = Vector3.Distance(targetPosition, cachedTransform.localPosition);
                // Speed is in units per second, so a distance of 120 at speed 60 takes 2 s. If the
                // bar is already at the target, no tween starts and onFinished is called at once.
                float time = distance / speed;
                if (time > 0)
                {    
                    // Removes any slide still running so two tweens do not fight over the
                    // position.
                    Go.killAllTweensWithTarget(cachedTransform);
                    Go.to(this.cachedTransform, time, new GoTweenConfig()
                            .localPosition(targetPosition)
                        .onComplete(
                        (goTween) =>
                        {
                            if (onFinished != null)
                            {
                                onFinished(this, param);
                            }
                        })
                    );
                }
                else
                {
                    // No slide is needed, but a tween still running is stopped so it cannot move
                    // the bar away from where it already sits.
                    Go.killAllTweensWithTarget(cachedTransform);
                    if (onFinished != null)
                    {
                        onFinished(this, param);
                    }
                }
            }
            catch (DivideByZeroException div)
            {
                print(div.Message);
            }
        }

        public void OnDestroy()
        {
            MovieBars.Remove(this);
        }

        public void FadeOut(Action<MovieBar, object> onFinished = null, object param = null)
        {                          
            try
            {
                // Fading out always returns to the local origin, whatever target is.
                float distance = Vector3.Distance(Vector3.zero, cachedTransform.localPosition);
                float time = distance / speed;
                if (time > 0)
                {
                    Go.killAllTweensWithTarget(cachedTransform);
                    Go.to(this.cachedTransform, time, new GoTweenConfig()
                        .localPosition(Vector3.zero)
                        .onComplete((goTween) => 
                        {
                            if (onFinished != null)
                            {
                                onFinished(this, param);
                            }

                            // The panel is turned off only after the bar has reached the origin,
                            // and after the caller's callback has run.
                            if (panel)
                            {
                                panel.enabled = false;
                            }
                        })
                    );
                }
                else
                {
                    Go.killAllTweensWithTarget(cachedTransform);
                    if (onFinished != null)
                    {
                        onFinished(this, param);
                    }

                    if (panel)
                    {
                        panel.enabled = false;
                    }
                }
            }
            catch (DivideByZeroException div)
            {
                print(div.Message);
            }
        }
        
        /// <summary>
        /// Snaps to the origin and deactivates the GameObject without a tween; the panel's enabled
        /// state is not changed.
        /// </summary>
        public void Hide()
        {
            Go.killAllTweensWithTarget(cachedTransform);
            cachedTransform.localPosition = Vector3.zero;
            NGUITools.SetActive(gameObject, false);
        }

        /// <summary>
        /// Activates the bar, enables its panel and places it at the fade-in position at once,
        /// using the same formula as FadeIn.
        /// </summary>
        public void Show(bool full = false)
        {        
            NGUITools.SetActive(gameObject, true);

            if (panel)
            {
                panel.enabled = true;
            }
            
            Go.killAllTweensWithTarget(cachedTransform);
            cachedTransform.localPosition = Vector3.up * (!full ? target : UIBase.Root.activeHeight * 0.5f * Mathf.Sign(target));
        }

        #endregion
    }

    /// <summary>
    /// Singleton that holds the registered bars and runs group fades. Callers wait on one Action
    /// for all bars rather than on each bar.
    /// </summary>
    public class MovieBars : AbstractSingleton<MovieBars>
    {
        /// <summary>
        /// Set by each bar's fade completion, so it reflects the direction of the most recent bar
        /// to finish, whether or not a callback was given.
        /// </summary>
        private bool isFadedIn = false;

        public bool IsFadedIn
        {
            get { return isFadedIn; }
        }

        List<MovieBar> bars = new List<MovieBar>();
        /// <summary>
        /// Keyed by the caller's delegate. Delegates with the same target and method compare equal,
        /// so two overlapping fades given the same callback share one pending set.
        /// </summary>
        Dictionary<Action, HashSet<MovieBar>> pendingFadeOut = new Dictionary<Action, HashSet<MovieBar>>();
        Dictionary<Action, HashSet<MovieBar>> pendingFadeIn = new Dictionary<Action, HashSet<MovieBar>>();

        /// <summary>
        /// True when every registered bar is visible; with no registered bars it is also true.
        /// </summary>
        public static bool AreVisible
        {
            get
            {
                bool areVisible = true;
                for (int i = 0; i < Instance.bars.Count; ++i)
                {
                    areVisible &= Instance.bars[i].IsVisible;
                }
                return areVisible;
            }
        } 

        public static void FadeIn(bool full = false, Action onFinishedFadeIn = null) 
        {
            Instance.FadeInInternal(full, onFinishedFadeIn);
        }

        private void FadeInInternal(bool full, Action onFinishedFadeIn)
        {
            // Every bar is pending before any starts, as a bar already at its target reports at
            // once.
            foreach (MovieBar bar in bars)
            {
                // With a null callback nothing is tracked; bars still fade and report, and their
                // reports only update isFadedIn.
                if (onFinishedFadeIn != null)
                {
                    if (!pendingFadeIn.ContainsKey(onFinishedFadeIn))
                    {
                        pendingFadeIn[onFinishedFadeIn] = new HashSet<MovieBar>();
                    }
                    pendingFadeIn[onFinishedFadeIn].Add(bar);
                }
            }
            foreach (MovieBar bar in bars)
            {
                // The caller's Action travels as the param object and comes back unchanged in
                // OnFinishedFadeIn, which tells the pending sets apart.
                bar.FadeIn(full, OnFinishedFadeIn, onFinishedFadeIn);
            }
        }

        private void OnFinishedFadeIn(MovieBar bar, object param)
        {
            // A fade started with no callback passes null here, so the pending lookup is skipped.
            Action onFinished = (Action)param;
            if (onFinished != null && pendingFadeIn.ContainsKey(onFinished))
            {
                if (pendingFadeIn[onFinished].Contains(bar))
                {
                    pendingFadeIn[onFinished].Remove(bar);
                }

                // The callback fires when the set empties, and the entry then stays with an empty
                // set.
                if (pendingFadeIn[onFinished].Count == 0 && onFinished != null)
                {
                    onFinished();
                }
            }

            isFadedIn = true;
        }

        public static void FadeOut(Action onFinishedFadeOut = null)
        {
            Instance.FadeOutInternal(onFinishedFadeOut);
        }

        private void FadeOutInternal(Action onFinishedFadeOut)
        {
            // Every bar is pending before any starts, as a bar already at rest reports at once.
            foreach (MovieBar bar in bars)
            {
                if (onFinishedFadeOut != null)
                {
                    if (!pendingFadeOut.ContainsKey(onFinishedFadeOut))
                    {
                        pendingFadeOut[onFinishedFadeOut] = new HashSet<MovieBar>();
                    }
                    pendingFadeOut[onFinishedFadeOut].Add(bar);
                }
            }
            foreach (MovieBar bar in bars)
            {
                bar.FadeOut(OnFinishedFadeOut, onFinishedFadeOut);
            }
        }

        private void OnFinishedFadeOut(MovieBar bar, object param)
        {
            Action onFinished = (Action)param;
            if (onFinished != null && pendingFadeOut.ContainsKey(onFinished))
            {
                if (pendingFadeOut[onFinished].Contains(bar))
                {
                    pendingFadeOut[onFinished].Remove(bar);
                }

                // As with fade in, the callback runs when the last pending bar reports, and the
                // entry stays behind with an empty set.
                if (pendingFadeOut[onFinished].Count == 0 && onFinished != null)
                {
                    onFinished();
                }
            }

            // Cleared on every bar's fade-out completion, including bars whose fade had no
            // callback.
            isFadedIn = false;
        }
        
        public static void Hide()
        {
            Instance.HideInternal();
        }

        private void HideInternal()
        {
            foreach (MovieBar bar in bars)
            {
                bar.Hide();
            }
        }

        private void OnFinishedHide(MovieBar bar)
        {

        }

        public static void Show(bool full = false)
        {
            Instance.ShowInternal(full);
        }

        private void ShowInternal(bool full)
        {
            foreach (MovieBar bar in bars)
            {
                bar.Show(full);
            }            
        }

        internal static void Add(MovieBar bar)
        {
            Instance.AddInternal(bar);
        }

        private void AddInternal(MovieBar bar)
        {
            // The duplicate check keeps each bar in the list once, so a group fade never drives
            // the same bar twice.
            if (!bars.Contains(bar))
            {
                bars.Add(bar);
            }
        }

        internal static void Remove(MovieBar bar)
        {
            Instance.RemoveInternal(bar);
        }

        private void RemoveInternal(MovieBar bar)
        {
            if (bars.Contains(bar))
            {
                bars.Remove(bar);
            }
        }
    }
}
