/*
 * Drives a splash reaction for the audience. PlayWetEffect records the trick type, rolls for each
 * child sprite whether it reacts, plays a sound and, for middle and left splashes, starts a
 * delayed particle burst. LateUpdate then reads the shared isSplashing flag and currentTime timer.
 * Every frame between one second and happyTimeOut it rewrites the UVs of the chosen sprites, and
 * then it ends the splash. The sprites and values arrays are filled in OnAwake and indexed
 * together, so OnAwake must run before any splash starts.
 */
using System.Collections;
using elbeRo.Extensions;
using elbeRo.General;
using CYVATRA.Show.Tricks;
using UnityEngine;
using UnityEngine.Serialization;
using elbeRo.Audio;

namespace CYVATRA.Show
{
    [AddComponentMenu("CYVATRA/Show/WetAudience")]
    public sealed class WetAudience : elbeRo.Singleton.WeakMonoBehaviourSingleton<WetAudience>
    {
        [SerializeField]
        private GameObject wetEffect;
        [SerializeField]
        private GameObject wetEffectLeft;

        [FormerlySerializedAs("HappyTimeOut")]
        [SerializeField]
        private float happyTimeOut = 3.0f;
        /// <summary>
        /// Grid size of the sprite atlas. The UV rectangle is sized to one cell, 1/columns wide and
        /// 1/rows high, so with 4 rows and 3 columns a cell is 0.333 by 0.25.
        /// </summary>
        [SerializeField]
        private int atlasRowCount = 4;
        [SerializeField]
        private int atlasColumnCount = 3;

        /// <summary>
        /// Seconds since the current splash began; it is reset to zero only when the splash ends in
        /// LateUpdate.
        /// </summary>
        private float currentTime = 0.0f;
        private bool isSplashing = false;
        private ELBEROSprite[] sprites;
        /// <summary>
        /// One flag per entry in sprites at the same index: 1 means that sprite reacts to the
        /// current splash, 0 means it is left alone.
        /// </summary>
        private int[] values;
        private TrickType splashType = TrickType.SplashMiddle;

        protected override void OnAwake()
        {
            base.OnAwake();

            // Includes inactive children, so sprites that are hidden at start still get a slot and
            // can react later.
            sprites = GetComponentsInChildren<ELBEROSprite>(true);
            values = new int[sprites.Length];
        }

        private void LateUpdate()
        {
            if (isSplashing)
            {
                currentTime += Time.deltaTime;

                // Example with happyTimeOut 3: frames between 1 s and 3 s rewrite the UVs, and the
                // first frame at or past 3 s ends the splash. If happyTimeOut is 1 or less, this
                // window is empty and the splash simply ends.
                if (currentTime > 1.0f && currentTime < happyTimeOut)
                {
                    var c = sprites.Length;
                    for (int i = 0; i < c; i++)
                    {
                        if(values[i] > 0)
                        {
                            ELBEROSprite s = sprites[i];
                            // Copies the current UVs so that only the fields set below change; y
                            // keeps its old value.
                            Rect rect = new Rect(s.uvs);

                            rect.x = 0.667f;
                            rect.width = 1.0f / atlasColumnCount;
                            rect.height = 1.0f / atlasRowCount;
                            s.uvs = rect;

                            s.isDirty = true;
                        }
                    }
                }
                else if (currentTime >= happyTimeOut)
                {
                    // Resetting both here lets the next PlayWetEffect start a fresh timer.
                    // PlayWetEffect does not reset currentTime itself, so a call during a running
                    // splash continues the existing timer.
                    isSplashing = false;
                    currentTime = 0.0f;
                }
            }
        }

        public void PlayWetEffect(TrickType s)
        {
            splashType = s;
            isSplashing = true;

            // chance is a percent threshold for the roll below: 1 for a middle splash, 100 for
            // right, left and kiss, and 1 for every other type through the default.
            int chance = 1;
            switch (splashType)
            {
                case TrickType.SplashMiddle:
                    chance = 1;
                    break;

                case TrickType.SplashRight:
                case TrickType.SplashLeft:
                case TrickType.Kiss:
                    chance = 100;
                    break;

                default:
                    break;
            }
            // Only middle and left splashes start particles; the other types change sprites and
            // play the sound without them.
            if (splashType == TrickType.SplashMiddle)
                elbeRo.General.Coroutine.Create(PlayWetEffectInternal(false), true);
            else if (splashType == TrickType.SplashLeft)
                elbeRo.General.Coroutine.Create(PlayWetEffectInternal(true), true);

            var c = sprites.Length;
            for (int i = 0; i < c; i++)
            {
                // Random.Range with ints excludes 100, so roll is 0..99. Chance 1 picks a sprite
                // only on roll 0, about 1 in 100, while chance 100 picks every sprite.
                int roll = Random.Range(0, 100);
                if (roll < chance)
                    values[i] = 1;
                else
                    values[i] = 0;
            }

            AudioManager.Play("success");
        }

        /// <summary>
        /// Waits half a second, emits from the left or middle particle object for four seconds,
        /// then stops it. When left is requested but wetEffectLeft is unassigned, the else branch
        /// uses wetEffect instead.
        /// </summary>
        private IEnumerator PlayWetEffectInternal(bool left = false)
        {
            yield return new WaitForSeconds(0.5f);

            if (left && wetEffectLeft != null)
            {
                wetEffectLeft.transform.GetComponent<ParticleSystem>().emissionRate = 500.0f;
                wetEffectLeft.transform.GetComponent<ParticleSystem>().Play();
            }
            else if (wetEffect != null)
            {
                wetEffect.transform.GetComponent<ParticleSystem>().emissionRate = 500.0f;
                wetEffect.transform.GetComponent<ParticleSystem>().Play();
            }

            yield return new WaitForSeconds(4.0f);

            if (left && wetEffectLeft != null)
            {
                wetEffectLeft.transform.GetComponent<ParticleSystem>().Stop();
            }
            else if (wetEffect != null)
            {
                wetEffect.transform.GetComponent<ParticleSystem>().Stop();
            }
        }
    }
}
