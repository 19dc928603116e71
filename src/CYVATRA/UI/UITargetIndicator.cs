/*
 * Pooled screen-space marker that points at a world Target. Each LateUpdate projects the target
 * into the viewport and maps it to UI units clamped inside margins. An arrow turns toward targets
 * near or past the screen edge, and in the Default state the widgets fade by how far out the
 * target lies. Start fades in and pulses the scale, then switches to Default. FadeAndDestroy
 * waits, fades out and returns the object to the pool, and OnReturnedToPool undoes tweens,
 * coroutines and sparkles for reuse. A "new" badge follows the player-prefs key "IsNewTrick" plus
 * trickId and is refreshed by PlayerPrefsEvent while enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.Platform;
using elbeRo.Pooling;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Math;

using elbeRo.Legacy.NGUIExtensions;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Legacy.NGUIExtensions.Extension;


using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/UITargetIndicator")]
    public sealed class UITargetIndicator : UIBase
    {
        /// <summary>
        /// FadeIn lasts until the scale pulse completes, Default lets LateUpdate drive opacity, and
        /// FadeOut hands opacity to the fade tweens.
        /// </summary>
        private enum State
        {
            FadeIn,
            Default,
            FadeOut
        }

        [SerializeField]
        private GameObject sparkleEffect;

        [SerializeField]
        private Transform target;

        [SerializeField]
        private UIWidget newIndicator;

        [SerializeField]
        private UIWidget arrow;

        [SerializeField]
        private UIWidget indicator;

        [SerializeField]
        private bool showFail = true;

        /// <summary>
        /// Edge threshold on the clamped viewport scale from -1 to 1; at or above it the arrow
        /// shows and Default alpha starts rising from 0.
        /// </summary>
        [SerializeField]
        [Range(0, 0.99f)]
        private float minimumMagnitude = 0.9f;

        /// <summary>
        /// Radius, in local units, at which the arrow sits from the indicator centre.
        /// </summary>
        [SerializeField]
        private float distance = 5;

        private UIWidget[] widgets;

        /// <summary>
        /// Extra clearance kept at the top of the screen, on top of margin.
        /// </summary>
        private float topMargin = 54;
        private float margin = 22;

        /// <summary>
        /// Smoothed alpha applied to every widget while in Default.
        /// </summary>
        private float opacity;

        private Vector2 widgetSize;

        /// <summary>
        /// Iterations of the ping-pong scale pulse in Start.
        /// </summary>
        private int count = 6;

        private Coroutine destroyCoroutine;

        private Coroutine fadeCoroutine;

        private Dictionary<UIWidget, TweenAlpha> alphaTweens = new Dictionary<UIWidget, TweenAlpha>();

        private GameObject sparklesInstance;

        private Vector3 startScale;
        private GoTween scaleTween;

        private State state;

        /// <summary>
        /// Also builds the player-prefs key for the "new" badge.
        /// </summary>
        public int trickId { get; private set; }

        public Transform Target
        {
            get
            {
                return target;
            }

            set
            {
                target = value;
            }
        }

        public bool ShowFail
        {
            get
            {
                return showFail;
            }

            set
            {
                showFail = value;
            }
        }

        public void SetTrickId(int id)
        {
            trickId = id;
            // The badge is refreshed immediately, since the key depends on the id.
            UpdateNewIndicator();
        }

        protected override void Awake()
        {
            base.Awake();

            if (widgets == null)
            {
                // Inactive children are included so hidden widgets are faded too.
                widgets = GetComponentsInChildren<UIWidget>(true);
            }

            // Fixed 64×64 size, used both to shrink the on-screen bounds and to place the "new"
            // badge.
            widgetSize = new Vector2(64, 64);
        }

        void Start()
        {
            state = State.FadeIn;

            startScale = cachedTransform.localScale;

            opacity = 1;

            foreach (var widget in widgets)
            {
                widget.alpha = 0;
                // Each widget starts transparent and tweens to 1 over 0.5 s; the tween is kept so
                // it can be destroyed on pool return.
                alphaTweens[widget] = TweenAlpha.Begin(widget.gameObject, 0.5F, 1);
            }

            // scale up, then back down
            scaleTween = Go.to(cachedTransform, 0.25F, new GoTweenConfig().scale(startScale * 1.4F).setIterations(count, GoLoopType.PingPong).onComplete(goTween => {
                // The config runs six iterations of 0.25 s each, about 1.5 s in total; only a run
                // that completes every iteration switches to Default.
                if (goTween.completedIterations == count) {
                    state = State.Default;
                }
            }));
        }

        void UpdateNewIndicator()
        {
            if (newIndicator)
            {
                newIndicator.depth = 10;
                // The key defaults to true, so a trick with no stored value shows the badge.
                newIndicator.enabled = PlayerPrefsManager.GetBool("IsNewTrick" + trickId, true);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EventSystem.Instance.AddListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
            UpdateNewIndicator();
        }

        protected override void OnDisable()
        {
            EventSystem.Instance.RemoveListener<PlayerPrefsEvent>(HandlePlayerPrefsChanged);
            base.OnDisable();
        }

        /// <summary>
        /// Pool hook that resets everything Start and FadeAndDestroy set up: it kills tweens and
        /// both coroutines, returns the sparkles, removes the alpha tweens, restores alpha 1 and
        /// the start scale, and sets FadeIn again.
        /// </summary>
        void OnReturnedToPool()
        {
            Go.killAllTweensWithTarget(cachedTransform);
            if (scaleTween != null) {
                scaleTween.destroy();
                scaleTween = null;
            }

            if (fadeCoroutine != null)
            {
                fadeCoroutine.KillCoroutine();
                fadeCoroutine = null;
            }

            if (destroyCoroutine != null)
            {
                destroyCoroutine.KillCoroutine();
                destroyCoroutine = null;
            }

            if (sparklesInstance)
            {
                GameObjectPool.ReturnToPool(sparklesInstance);
                sparklesInstance = null;
            }

            foreach (var widget in widgets)
            {                
                if (alphaTweens.ContainsKey(widget))
                {
                    Destroy(alphaTweens[widget]);

                    alphaTweens.Remove(widget);
                }
                widget.alpha = 1;
            }

            alphaTweens.Clear();

            cachedTransform.localScale = startScale;

            state = State.FadeIn;
        }

        void HandlePlayerPrefsChanged(PlayerPrefsEvent evt)
        {
            // Only changes to this trick's own key refresh the badge.
            if (evt.Key.Equals("IsNewTrick" + trickId))
            {
                UpdateNewIndicator();
            }
        }

        #region Methods

        public void FadeAndDestroy(float wait)
        {
            // The handle is kept so that a return to the pool can cancel the pending wait.
            fadeCoroutine = Coroutine.Create(WaitAndFade(wait), true);
        }

        IEnumerator WaitAndFade(float delay)
        {
            yield return new WaitForSeconds(delay);

            foreach (var widget in widgets)
            {
                // Fades every widget to 0 over 1 s; the object goes back to the pool 2 s after the
                // fade starts.
                alphaTweens[widget] = TweenAlpha.Begin(widget.gameObject, 1, 0);
            }

            destroyCoroutine = Coroutine.Create(WaitAndDestroy(2), true);

            state = State.FadeOut;
        }

        IEnumerator WaitAndDestroy(float delay)
        {
            yield return new WaitForSeconds(delay);

            GameObjectPool.ReturnToPool(gameObject);

        }

        public void Sparkle()
        {
            if (sparkleEffect)
            {
                // The sparkle is parented to the indicator but keeps the prefab's own scale and a
                // world-aligned rotation.
                sparklesInstance = GameObjectPool.Instantiate(sparkleEffect, cachedTransform);
                sparklesInstance.transform.position = cachedTransform.position;
                sparklesInstance.transform.rotation = Quaternion.identity;
                sparklesInstance.transform.localScale = sparkleEffect.transform.localScale;

                var particles = sparklesInstance.GetComponent<ParticleSystem>();

                if (particles)
                {
                    particles.enableEmission = true;
                }
            }
        }

        void LateUpdate()
        {
            if (Target && Root)
            {
                // Half the usable UI width in root units. For example, with activeHeight 768 on a
                // 1024×768 screen, the result is (768 × 1.333 − 64) × 0.5 = 480; the height below
                // gives (768 − 64) × 0.5 = 352.
                float screenWidth = (Root.activeHeight * ((float)Screen.width / Screen.height) - widgetSize.x) * 0.5f;  
                float screenHeight = (Root.activeHeight - widgetSize.y) * 0.5f;

				//get positions
				Vector3 screenPos = Camera.main.WorldToViewportPoint(Target.position);
                Vector3 viewportPosition = screenPos;

                // Maps the viewport range 0–1 to −1–1 without clamping; the clamped copy below is
                // used for magnitude and angle.
                screenPos = screenPos * 2f - Vector3.one;

                screenPos.z = 0;
                
                viewportPosition = new Vector3(Mathf.Clamp01(viewportPosition.x), Mathf.Clamp01(viewportPosition.y), 0);
                viewportPosition = viewportPosition * 2f - Vector3.one;
                viewportPosition.z = 0;
                
                
                float alpha = 1;
                // Largest axis of the clamped position: 0 at screen centre and 1 on or beyond any
                // edge.
                float magnitude = Mathf.Max(Mathf.Abs(viewportPosition.x), Mathf.Abs(viewportPosition.y));

                // With showFail set, alpha stays 1. Otherwise, in Default with threshold 0.9, a
                // magnitude of 0.95 gives (0.95 − 0.9) / 0.1 = 0.5, and anything below 0.9 gives
                // 0.
                if (!showFail)
                {
                    switch (state)
                    {
                        case State.FadeIn:
                            alpha = 1;
                            break;
                        case State.Default:
                            alpha = Mathf.Clamp01((magnitude - minimumMagnitude) / (1 - minimumMagnitude));
                            break;
                        case State.FadeOut:
                            alpha = indicator.alpha;
                            break;
                    }
                }

				//positions
                screenPos.x = screenPos.x * screenWidth;
                screenPos.y = screenPos.y * screenHeight; 

                // The indicator is kept margin units inside each edge, with topMargin more at the
                // top.
                screenPos.x = Mathf.Clamp(screenPos.x, -screenWidth + margin, screenWidth - margin);
                screenPos.y = Mathf.Clamp(screenPos.y, -screenHeight + margin, screenHeight - topMargin - margin);

                cachedTransform.localPosition = screenPos;

				//opacity
                if (state == State.Default)
                {
                    float velocity = 0;
                    // Velocity restarts at 0 every frame, with a smooth time of two frame
                    // durations, so opacity moves part of the way toward alpha each frame.
                    opacity = Mathf.SmoothDamp(opacity, alpha, ref velocity, 2 * Time.deltaTime);

                    foreach (var widget in widgets)
                    {
                        widget.alpha = opacity;
                    }
                }

				//rotation and misc
                float angle = ((Vector2)viewportPosition).GetAngle() * Mathf.Rad2Deg;

                if (arrow)
                {
                    ELBEROTools.SetActive(arrow.gameObject, magnitude >= minimumMagnitude);

                    if (magnitude >= minimumMagnitude)
                    {
                        // Subtracting 90° turns the arrow's up axis toward the target; the arrow
                        // is then placed distance units out along that axis.
                        Quaternion rotation = Quaternion.Euler(0, 0, angle - 90);
                        Vector3 position = (rotation * new Vector3(0, 1, 0)) * distance;

                        arrow.cachedTransform.localPosition = position;
                        arrow.cachedTransform.localRotation = rotation;
                    }
                }

                if (newIndicator && newIndicator.gameObject.IsActive())
                {
                    // Rotating (cos, sin) by 45° gives (cos − sin, sin + cos), so the total turn
                    // is 135° + 45° = 180°. The badge therefore sits half a widget width on the
                    // side opposite the target.
                    float angle315 = (angle + 135) * Mathf.Deg2Rad;

                    float cos = Mathf.Cos(angle315);
                    float sin = Mathf.Sin(angle315);

                    Vector3 b = Vector3.zero;
                    b.x = cos - sin;
                    b.y = sin + cos;

                    newIndicator.cachedTransform.localPosition = b.normalized * widgetSize.x * 0.5f;
                }
            }
            else
            {
                // A missing Target or Root sends the indicator back to the pool.
                GameObjectPool.ReturnToPool(gameObject);
            }
        }

        public void SetImage(SerializedSprite image)
        {
            if (indicator)
            {
                var sprite = indicator as UISprite;

                // Draws the indicator image one depth below the arrow, so the arrow renders above
                // it.
                indicator.depth = arrow.depth - 1;

                if (sprite)
                {
                    sprite.ApplySerializedSprite(image, false, true);
                }
            }
        }

        #endregion
    }
}
