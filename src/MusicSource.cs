/*
 * Singleton music player that wraps the AudioSource on its object and plays, pauses, fades and
 * cross-fades music using Go tweens on that source's volume. The global music volume and mute
 * state live in player prefs behind the static Volume and IsMuted properties. Changing either one
 * rescales the instance's source at once and raises OnVolume with the effective level, which is
 * zero while muted. Every full level is the inspector volume captured at awake multiplied by
 * Volume. Fades kill any running tween on the source before starting their own, so the latest
 * request takes over.
 */
using System;
using elbeRo.Platform;
using elbeRo.Rendering;
using elbeRo.Singleton;
using UnityEngine;

/// <summary>
/// Attaching to game object will make him as fade in and out source
/// </summary>
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("EvdaTia/Audio/MusicSource")]
public sealed class MusicSource : MonoBehaviourSingleton<MusicSource>
{
    /// <summary>
    /// Delegate used for changeing volume
    /// </summary>
    /// <param name="volume"></param>
    public delegate void VolumeDelegate(float volume);
    /// <summary>
    /// Standard music clip
    /// </summary>
    public AudioClip startClip;
    /// <summary>
    /// Fade Time
    /// </summary>
    public float fadeTime = 2f;

    #region Static Members

    /// <summary>
    /// gets the player prefabs string for volume
    /// </summary>
    public static string MusicVolumePlayerPrefs { get { return "MusicVolume"; } }

    /// <summary>
    /// gets the player prefabs string for muted
    /// </summary>
    public static string MusicMutedPlayerPrefs { get { return "MusicMuted"; } }

    /// <summary>
    /// The global volume
    /// </summary>
    public static float Volume
    {
        get
        {
            // Defaults to 1 when nothing has been stored.
            return PlayerPrefsManager.GetFloat(MusicVolumePlayerPrefs, 1.0f);
        }

        set
        {
            PlayerPrefsManager.SetFloat(MusicVolumePlayerPrefs, value);

            if (Instance)
            {
                Instance.OnVolumeChanged();
            }
            
            if (OnVolume != null)
            {
                // Listeners receive the effective level, so setting Volume while muted reports 0.
                OnVolume((IsMuted == false) ? Volume : 0f);
            }
        }
    }

    public static bool IsMuted
    {
        get
        {
            // Defaults to not muted.
            return PlayerPrefsManager.GetBool(MusicMutedPlayerPrefs, false);
        }

        set
        {
            PlayerPrefsManager.SetBool(MusicMutedPlayerPrefs, value);

            if (Instance)
            {
                // Applies the new state to the source at once, without a fade.
                Instance.OnVolumeChanged();
            }

            if (OnVolume != null)
            {
                OnVolume((IsMuted == false) ? Volume : 0f);
            }
        }
    }

    /// <summary>
    /// Raised by both static setters, whether or not an instance exists.
    /// </summary>
    public static event VolumeDelegate OnVolume;
    #endregion


    /// <summary>
    /// Inspector volume of the source, read once in OnAwake and used as the full-level reference;
    /// for example, 0.8 with Volume 0.5 plays at 0.4.
    /// </summary>
    private float initialVolume;
    /// <summary>
    /// Current music source; CrossFadeMusic replaces it with a newly added AudioSource.
    /// </summary>
    private AudioSource source;

    /// <summary>
    /// Gets a value indicating whether this instance is playing.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is playing; otherwise, <c>false</c>.
    /// </value>
    public bool IsPlaying
    {
        get
        {
            return GetComponent<AudioSource>().isPlaying;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        source = GetComponent<AudioSource>();

        // The inspector value must be read before the next line scales it, otherwise the stored
        // reference would already include Volume.
        initialVolume = source.volume;
        source.volume = initialVolume * Volume;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // When muted, the start clip is only assigned and the source stopped, which leaves the
        // clip in place for StartMusic or ContinueMusic.
        if (IsMuted == false)
        {
            FadeIn(startClip, fadeTime);
        }
        else
        {
            source.clip = startClip;
            StopMusic();
        }
    }

    protected override void OnDestroy()
    {
        // Stops tweens that would otherwise keep writing to this source's volume.
        Go.killAllTweensWithTarget(source);
        base.OnDestroy();
    }

    public void StartMusic()
    {
        source.time = 0f;
        source.loop = true;
        // Restarts the clip from the beginning, looping, at the full scaled level, or silent while muted.
        source.volume = (IsMuted == false) ? Volume * initialVolume : 0f;
        source.Play();
    }

    public void StopMusic()
    {
        source.Stop();
    }

    public void PauseMusic()
    {
        source.Pause();
    }

    public void ContinueMusic()
    {
        source.Play();
    }

    public void FadeMusic(AudioClip clip, float time, Action onComplete = null)
    {
        // Fades out and then in, each taking time, so the change lasts twice time. If muted, or if
        // the clip is already current, onComplete runs at once.
        if (IsMuted == false && (clip != source.clip))
        {
            FadeOut(time, delegate
            {
                FadeIn(clip, time, delegate
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
            });
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    public void CrossFadeMusic(AudioClip clip, float time, Action onComplete = null)
    {
        if (IsMuted == false && (clip != source.clip))
        {
            // A second AudioSource plays the new clip from silence with the same loop setting,
            // while the old source fades out over the same time.
            AudioSource crossFadeSource = gameObject.AddComponent<AudioSource>();
            crossFadeSource.volume = 0f;
            crossFadeSource.loop = source.loop;
            crossFadeSource.clip = clip;
            crossFadeSource.Play();

            FadeOut(time);

            Go.to(crossFadeSource, time,
                new GoTweenConfig().
                    floatProp("volume", initialVolume * Volume).
                        onComplete(goTween =>
                {
                    // When the new source reaches full level, the old component is destroyed and
                    // the field swapped, so later calls act on the new source.
                    Destroy(source);

                    source = crossFadeSource;

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    public void FadeOut(float time, Action onComplete = null)
    {
        // A silent or muted source has nothing to fade, so onComplete runs immediately.
        if (source.volume == 0f || IsMuted)
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            // Cancels a running fade-in or volume change so that only one tween drives the volume.
            Go.killAllTweensWithTarget(source);

            Go.to(source, time, new GoTweenConfig().floatProp("volume", 0f).onComplete(goTween =>
            {
                // The clip is removed once silent, so a later FadeMusic or CrossFadeMusic with the
                // same clip is no longer skipped as already current.
                source.clip = null;
                
                if (onComplete != null)
                {
                    onComplete();
                }
            }));
        }
    }

    public void FadeIn(AudioClip clip, float time, Action onComplete = null)
    {
        // The clip is reset to its start at silence even when muted, which leaves it assigned for
        // later playback.
        source.time = 0f;
        source.volume = 0f;
        source.clip = clip;

        if (IsMuted == false)
        {
            if (source.isPlaying == false && IsMuted == false)
            {
                source.Play();
            }

            Go.killAllTweensWithTarget(source);

            // Tweens to the same full level that StartMusic and OnVolumeChanged use.
            Go.to(source, time, new GoTweenConfig().floatProp("volume", initialVolume * Volume).onComplete(goTween =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }));
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// v is a factor of the full level; for example, Volume 1, inspector volume 0.8 and v 0.5 tween
    /// to 0.4 over time seconds. Nothing happens while muted.
    /// </summary>
    public void ChangeVolume(float time, float v)
    {
        if (IsMuted == false)
        {
            float finalVolume = Volume * initialVolume * v;
            Go.killAllTweensWithTarget(source);
            Go.to(source, time, new GoTweenConfig().floatProp("volume", finalVolume));
        }
    }

    /// <summary>
    /// Scales the given volume using the audio volume controlled by the player.
    /// </summary>
    /// <param name="volume"> <c>volume</c></param>
    /// <returns> /returns>The given value scaled by the global volume.</returns>
    public static float ScaleVolume(float volume)
    {
        // For example, 0.6 with Volume 0.5 gives 0.3.
        return (IsMuted == false) ? volume * Volume : 0f;
    }

    private void OnVolumeChanged()
    {
        // Called from the static setters; a NullReferenceException here is logged instead of
        // escaping into the setter.
        try
        {
            source.volume = (IsMuted == false) ? initialVolume * Volume : 0f;
            // Broadcasts the effective level through UIRoot as OnMusicVolumeChanged.
            UIRoot.Broadcast("OnMusicVolumeChanged", ((IsMuted == false) ? Volume : 0f));
        }
        catch (NullReferenceException e)
        { Debug.LogError(e.Message); }
        
    }
}
