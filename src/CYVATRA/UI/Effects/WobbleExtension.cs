/*
 * Adds scale-punch wobble effects to transforms, each run as a coroutine driving a Go tween.
 * WobbleOnce plays one punch and ends when it completes or is replaced; Wobble repeats punches
 * endlessly, each after a random delay. Both share activeTweens, which holds the latest tween per
 * transform. Starting either kind destroys that transform's current tween first, and their
 * completion handlers destroy whatever tween is tracked when the job ends.
 */
namespace CYVATRA.UI.Effects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using elbeRo.General;
    using UnityEngine;
    using Coroutine = elbeRo.General.Coroutine;

    public static class WobbleExtension
    {
        /// <summary>
        /// Keyed by transform so a new wobble can find and destroy the tween a previous one
        /// started, whichever method began it.
        /// </summary>
        private static Dictionary<Transform, GoTween> activeTweens = new Dictionary<Transform, GoTween>();
        /// <summary>
        /// Delay range between Wobble punches when the caller passes none.
        /// </summary>
        private static readonly MinMaxFloat wobbleFrequency = new MinMaxFloat(2f, 5f);

        public static Coroutine WobbleOnce(this Transform transform, Vector3 strength, float time = 2f, Action<bool> onJobComplete = null)
        {
            // The handler is attached before Start so it is in place whenever the job ends.
            Coroutine coroutine = Coroutine.Create(WobbleOnceInternal(transform, strength, time));
            // When killed, destroy any tween still tracked for the transform; a wobble that ended
            // because a newer one replaced its tween leaves the newer one running. Then report
            // wasKilled.
            coroutine.OnJobComplete += (wasKilled) =>
            {
                GoTween tweener = null;
                if(wasKilled && activeTweens.TryGetValue(transform, out tweener))
                {
                    tweener.destroy();
                    tweener = null;
                }

                if(onJobComplete != null)
                {
                    onJobComplete(wasKilled);
                }
            };
            coroutine.Start();
            return coroutine;
        }

        private static IEnumerator WobbleOnceInternal(Transform transform, Vector3 strength, float time)
        {
            GoTween tweener = null;
            // Destroying first stops a new punch from running alongside the previous one on the
            // same transform.
            if(activeTweens.TryGetValue(transform, out tweener))
            {
                tweener.destroy();
                activeTweens.Remove(transform);
            }

            // Captured by the callback; the coroutine ends once the punch completes, or once a
            // newer wobble has destroyed it.
            bool tweening = true;
            activeTweens[transform] = tweener = Go.to(transform, time, new GoTweenConfig()
                .setEaseType(GoEaseType.Punch)
                .scale(strength, true)
                .onComplete(delegate(AbstractGoTween t) {
                    tweening = false;
                }));

            while (tweening && tweener.state != GoTweenState.Destroyed)
            {
                yield return null;
            }
        }

        public static Coroutine Wobble(this Transform transform, Vector3 strength, float time = 2f, MinMaxFloat? randomFreqency = null)
        {
            Coroutine coroutine = Coroutine.Create(WobbleInternal(transform, strength, time, randomFreqency ?? wobbleFrequency));
            // WobbleInternal loops forever, so this runs only when the job is stopped from
            // outside; it destroys the tracked tween without checking wasKilled.
            coroutine.OnJobComplete += (wasKilled) =>
            {
                GoTween tweener = null;
                if(activeTweens.TryGetValue(transform, out tweener))
                {
                    tweener.destroy();
                    tweener = null;
                }                
            };
            coroutine.Start();
            return coroutine;
        }

        private static IEnumerator WobbleInternal(Transform transform, Vector3 strength, float time, MinMaxFloat randomFreqency)
        {
            GoTween tweener = null;
            if(activeTweens.TryGetValue(transform, out tweener))
            {
                tweener.destroy();
                activeTweens.Remove(transform);
            }

            bool tweening = false;
            while(true)
            {
                // Holds off the next punch until the previous one completes; the first pass skips
                // this because tweening starts false.
                while (tweening)
                {
                    yield return null;
                }
                tweening = true;
                // Each punch first waits a fresh delay from randomFreqency.RandomRange(), so
                // wobbles recur at irregular intervals; the dictionary entry is overwritten every
                // round.
                activeTweens[transform] = Go.to(transform, time, new GoTweenConfig()
                    .setDelay(randomFreqency.RandomRange())
                    .setEaseType(GoEaseType.Punch)
                    .scale(strength, true)
                    .onComplete(delegate(AbstractGoTween t) {
                        tweening = false;
                    }));
            }
        }


    }
}
