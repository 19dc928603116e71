using System.Collections;
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

/// <summary>
///     UIAudioSource class is used to one shot or loop an audio clip when activated.
/// </summary>
[AddComponentMenu("EvdaTia/UI/UIAudioSource")]
public sealed class UIAudioSource : UIBase {
    /// <summary>
    ///     <see cref="AudioClip" /> used to play an audio clip.
    /// </summary>
    public AudioClip clip;

    /// <summary>
    ///     Volume used on play an audio.
    /// </summary>
    [HideInInspector]
    public float volume = 1.0f;

    /// <summary>
    ///     Pitch used on play an audio.
    /// </summary>
    [HideInInspector]
    public float pitch = 1.0f;

    /// <summary>
    ///     Play a sound from <see cref="AudioClip" />.
    /// </summary>
    /// <param name="delay">
    ///     How long after call will audio clip play. Set to zero to play current frame.
    /// </param>
    public void PlayOneShot(float delay) {
        // A delay of zero or less plays at once. A positive delay runs in a coroutine, which Unity
        // stops if this object is deactivated first.
        if (delay <= 0F) PlayOneShot();
        else StartCoroutine(DelayPlayOnShot(delay));
    }

    /// <summary>
    ///     Play a sound from <see cref="AudioClip" />.
    /// </summary>
    public void PlayOneShot() {
        // volume and pitch are hidden in the inspector, so they keep 1 unless code sets them.
        NGUITools.PlaySound(clip, volume, pitch);
    }


    /// <summary>
    /// The sound plays once the scaled-time delay has passed.
    /// </summary>
    private IEnumerator DelayPlayOnShot(float delay) {
        yield return new WaitForSeconds(delay);
        PlayOneShot();
    }
}
