/*
 * Drives a tutorial step sequence in which the player must swipe across sets of trigger objects. A
 * position index selects the current gesture. When a swipe ends, that gesture succeeds if it is
 * marked to always succeed, or if each of its TriggerIndicator components reports a start trigger
 * at strictly increasing times. Success sets the show controller trigger named by the gesture,
 * plays a clip and moves to the next gesture. A pooled trail object per finger follows each swipe
 * in world space, and every assignment to Started resets the current gesture's indicators.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.Input;
using elbeRo.Pooling;
using elbeRo.Rendering;
using CYVATRA.Show;

namespace CYVATRA.Tutorial
{
    /// <summary>
    /// One tutorial step; each entry in triggerObjects is expected to carry a TriggerIndicator,
    /// which OnSwipeEnd reads and PerformReset resets.
    /// </summary>
    [System.Serializable]
    public class GestureInfo
    {
        public GameObject[] triggerObjects;
        /// <summary>
        /// When true, any accepted swipe end completes the step without looking at the trigger
        /// objects.
        /// </summary>
        public bool alwaysSucceed = false;
        /// <summary>
        /// Name of the trigger set on the current show's controller when this step completes.
        /// </summary>
        public string finishTrigger = "InputSuccessful";
    }

    [AddComponentMenu("CYVATRA/Playmaker/GestureAction")]
    public sealed class GestureAction : elbeRo.General.CachedMonoBehaviour
    {
        public AudioClip successClip;
        public GestureInfo[] gestures;
        public GameObject trailPrefab;

        /// <summary>
        /// Index into gestures of the awaited step; once it reaches gestures.Length,
        /// GetCurrentGesture returns null and swipe ends no longer advance anything.
        /// </summary>
        private int position;

        /// <summary>
        /// Trails keyed by finger id; an entry is reused by later swipes of the same finger and
        /// only returned to the pool in OnDestroy.
        /// </summary>
        private Dictionary<int, GameObject> trails = new Dictionary<int, GameObject>();

        public bool Started
        {
            get
            {
                return startedInternal;
            }

            // Every assignment, even of the same value, resets the current step's indicators, so
            // partial progress on that step is cleared.
            set
            {
                startedInternal = value;
                PerformReset();
            }
        }

        private bool startedInternal;

        /// <summary>
        /// Set after Start has subscribed, so OnEnable, which Unity runs before Start on the first
        /// enable, does not add the handlers a second time.
        /// </summary>
        private bool startRan;

        protected override void Awake()
        {
            base.Awake();
            // Goes through the setter, so swipes are ignored until Start and the first step's
            // indicators are reset.
            Started = false;
        }

        private void Start()
        {
            if (SwipeManager.Instance)
            {
                SwipeManager.Instance.OnSwipeStart += OnSwipeStart;
                SwipeManager.Instance.OnSwipeEnd += OnSwipeEnd;
                SwipeManager.Instance.OnSwipeUpdate += OnSwipeUpdate;
                // The step index is only reset when a swipe manager exists.
                position = 0;
            }

            startRan = true;
            Started = true;
        }

        private void OnEnable()
        {
            // Re-adds the three handlers that OnDisable removes, after a disable and enable cycle.
            if (startRan && SwipeManager.Instance)
            {
                SwipeManager.Instance.OnSwipeStart += OnSwipeStart;
                SwipeManager.Instance.OnSwipeEnd += OnSwipeEnd;
                SwipeManager.Instance.OnSwipeUpdate += OnSwipeUpdate;
            }
        }

        private void OnDisable()
        {
            if (SwipeManager.Instance)
            {
                SwipeManager.Instance.OnSwipeEnd -= OnSwipeEnd;
                SwipeManager.Instance.OnSwipeUpdate -= OnSwipeUpdate;
                SwipeManager.Instance.OnSwipeStart -= OnSwipeStart;
            }
        }

        private void OnDestroy()
        {
            // Trails go back to the pool rather than being destroyed, then the map is emptied.
            foreach (KeyValuePair<int, GameObject> pair in trails)
            {
                GameObjectPool.ReturnToPool(pair.Value);
            }

            trails.Clear();
        }

        private GestureInfo GetCurrentGesture()
        {
            if (position < gestures.Length)
            {
                return gestures[position];
            }

            return null;
        }

        /// <summary>
        /// Uses the straight-line distance from the main camera to this object as the depth, so
        /// trails lie at roughly this object's distance from the camera.
        /// </summary>
        private Vector3 GetWorldPosition(Vector2 screenPos)
        {
            return
                Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y,
                    (Camera.main.transform.position - cachedTransform.position).magnitude));
        }

        private void OnSwipeStart(Swipe swipe)
        {
            // Swipes are ignored while the sequence is stopped or the game is paused.
            if (!Started || CYVATRAGame.Paused)
            {
                return;
            }

            GameObject trail = null;

            // A finger's first swipe takes a trail from the pool; later swipes with the same
            // finger reuse it and clear its old path through ExtendedTrailRenderer.Reset when that
            // component is present.
            if (!trails.ContainsKey(swipe.FingerId))
            {
                trail = GameObjectPool.Instantiate(trailPrefab);
                trails[swipe.FingerId] = trail;
            }
            else
            {
                trail = trails[swipe.FingerId];
                var trailRenderer = trail.GetComponent<ExtendedTrailRenderer>();
                if (trailRenderer)
                {
                    trailRenderer.Reset();
                }
            }

            if (trail)
            {
                trail.transform.position = GetWorldPosition(swipe.Position);
            }
        }

        private void OnSwipeUpdate(Swipe swipe)
        {
            if (!Started || CYVATRAGame.Paused)
            {
                return;
            }

            // Only fingers whose swipe start was accepted have a trail to move.
            if (trails.ContainsKey(swipe.FingerId))
            {
                trails[swipe.FingerId].transform.position = GetWorldPosition(swipe.Position);
            }
        }

        private void OnSwipeEnd(Swipe swipe)
        {
            if (!Started || CYVATRAGame.Paused)
            {
                return;
            }

            GestureInfo info = GetCurrentGesture();

            if (info != null)
            {
                TriggerIndicator indicator = null;
                int succeededTriggerCount = 0;
                // Time of the last counted trigger; each counted indicator must be later than
                // this.
                float time = 0;

                if (!info.alwaysSucceed)
                {
                    // Walks the indicators in array order, so they must be triggered in that
                    // order; for example, times 1.0, 2.0, 1.5 count 2 of 3 and the step fails.
                    foreach (var triggerObject in info.triggerObjects)
                    {
                        indicator = triggerObject.GetComponent<TriggerIndicator>();

                        if (indicator.IsStartTriggered && indicator.TimeStartTriggered > time)
                        {
                            succeededTriggerCount++;
                            time = indicator.TimeStartTriggered;
                        }
                    }
                }

                // A step with an empty triggerObjects array also succeeds, since 0 equals its
                // length.
                if (info.alwaysSucceed || succeededTriggerCount == info.triggerObjects.Length)
                {
                    ShowRuntimeManager.CurrentShowRuntime.Controller.SetTrigger(info.finishTrigger);
                    AudioManager.PlayOneShot(successClip);
                    position++;
                }
            }
            // Runs after failure too: a failed step's indicators are cleared for a retry, and
            // after success the next step's indicators are cleared.
            PerformReset();
        }

        /// <summary>
        /// Resets every indicator of the step at position; does nothing once past the last step.
        /// </summary>
        private void PerformReset()
        {
            GestureInfo info = GetCurrentGesture();

            if (info != null)
            {
                foreach (var triggerObject in info.triggerObjects)
                {
                    TriggerIndicator indicator = triggerObject.GetComponent<TriggerIndicator>();
                    indicator.Reset();
                }
            }
        }
    }
}
