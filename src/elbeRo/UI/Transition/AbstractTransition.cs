using System;
using System.Collections;
using UnityEngine;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// One animated part of a window's way in and out (a panel's alpha, a widget's colour, a
    /// position...). The subclass builds a tween from the object's resting state, as it is when the
    /// transition first runs, to the state it has while out of view; it runs as a from-tween, so
    /// playing it forward brings the object in and playing it backwards takes it out. The tween is
    /// built once and kept, so a transition stopped halfway turns back from where it is.
    /// </summary>
    public abstract class AbstractTransition : MonoBehaviour
    {
        /// <summary>
        /// Seconds the transition takes.
        /// </summary>
        [SerializeField]
        protected float time = 0.15f;

        /// <summary>
        /// Seconds to wait before coming in. Going out starts at once.
        /// </summary>
        [SerializeField]
        protected float delay;

        [SerializeField]
        protected GoEaseType easeType = GoEaseType.QuadInOut;

        /// <summary>
        /// Menus must move while the game is paused (Time.timeScale 0), so real time by default.
        /// </summary>
        [SerializeField]
        protected GoUpdateType updateType = GoUpdateType.TimeScaleIndependentUpdate;

        private GoTween tween;
        private Action<AbstractGoTween> onUpdate;
        private elbeRo.General.Coroutine delayCoroutine;

        /// <summary>
        /// Builds the tween towards the out-of-view state, with the config from CreateConfig.
        /// </summary>
        protected abstract GoTween CreateTween();

        protected GoTweenConfig CreateConfig()
        {
            return new GoTweenConfig()
                .setEaseType(easeType)
                .setDelay(delay)
                .setUpdateType(updateType)
                .setIsFrom()
                .onUpdate(t =>
                {
                    if (onUpdate != null)
                    {
                        onUpdate(t);
                    }
                });
        }

        /// <summary>
        /// The kept tween; built on first use, paused and showing the resting state.
        /// </summary>
        private GoTween Tween
        {
            get
            {
                if (tween == null)
                {
                    tween = CreateTween();
                    if (tween != null)
                    {
                        tween.pause();
                        tween.autoRemoveOnComplete = false;
                        // Reads the resting values and shows them again (the end of the from-tween).
                        tween.goTo(tween.totalDuration);
                    }
                }
                return tween;
            }
        }

        /// <summary>
        /// Brings the object in. From a standstill it starts out of view (after the delay);
        /// while it is moving it turns round where it is. delay: seconds to wait first, below 0
        /// the transition's own delay.
        /// </summary>
        public void TweenIn(float delay = -1f, Action<AbstractGoTween> onUpdate = null, Action<AbstractGoTween> onComplete = null)
        {
            Play(true, delay, onUpdate, onComplete);
        }

        /// <summary>
        /// Takes the object out of view; from a standstill it starts from the resting state.
        /// </summary>
        public void TweenOut(float delay = -1f, Action<AbstractGoTween> onUpdate = null, Action<AbstractGoTween> onComplete = null)
        {
            Play(false, delay, onUpdate, onComplete);
        }

        /// <summary>
        /// Stops the transition and shows the given point of it: 0 out of view, 1 at rest.
        /// </summary>
        public void GoTo(float position)
        {
            StopDelay();
            if (Tween != null)
            {
                Tween.pause();
                Tween.goTo(Mathf.Clamp01(position) * Tween.totalDuration);
            }
        }

        private void Play(bool forward, float delay, Action<AbstractGoTween> onUpdate, Action<AbstractGoTween> onComplete)
        {
            StopDelay();
            this.onUpdate = onUpdate;

            GoTween current = Tween;
            if (current == null)
            {
                if (onComplete != null)
                {
                    onComplete(null);
                }
                return;
            }

            current.setOnCompleteHandler(onComplete);

            bool moving = current.state == GoTweenState.Running;
            if (!moving)
            {
                current.pause();
                // The transition's own delay runs again only when it comes in from out of view.
                current.goTo(forward ? 0f : current.totalDuration, !(forward && delay < 0f));
            }

            if (delay > 0f)
            {
                current.pause();
                delayCoroutine = elbeRo.General.Coroutine.Create(WaitAndPlay(delay, forward));
            }
            else
            {
                PlayTween(forward);
            }
        }

        private IEnumerator WaitAndPlay(float seconds, bool forward)
        {
            yield return new WaitForSecondsRealtime(seconds);
            delayCoroutine = null;
            PlayTween(forward);
        }

        private void PlayTween(bool forward)
        {
            if (forward)
            {
                tween.playForward();
            }
            else
            {
                tween.playBackwards();
            }
        }

        private void StopDelay()
        {
            if (delayCoroutine != null)
            {
                delayCoroutine.KillCoroutine();
                delayCoroutine = null;
            }
        }

        protected virtual void OnDestroy()
        {
            StopDelay();
            if (tween != null)
            {
                tween.destroy();
            }
        }
    }
}
