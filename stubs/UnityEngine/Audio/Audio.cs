// Stand-in for Unity's audio: clips with a length, and sources that keep their settings and play
// state (playing, paused, delayed, looping, position in the clip) against the unscaled clock; no
// sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream flag is ignored and no sample data is kept, unlike Unity, whose clips
            // hold or stream samples; only the counts that length reads are stored.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_Offset;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        private float Length { get { return clip != null ? clip.length : 0f; } }

        /// <summary>Seconds of the clip played so far (a delayed start counts from its end).</summary>
        private float Elapsed
        {
            get { return m_Playing && !m_Paused ? m_Offset + Mathf.Max(0f, Time.unscaledTime - m_StartTime) * pitch : m_Offset; }
        }

        /// <summary>True from Play until a clip that does not loop has run out, except while paused.</summary>
        public bool isPlaying { get { return m_Playing && !m_Paused && (loop || Elapsed < Length); } }

        public float time
        {
            get { return loop && Length > 0f ? Elapsed % Length : Mathf.Min(Elapsed, Length); }
            set
            {
                m_Offset = value;
                m_StartTime = Time.unscaledTime;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            if (m_Playing && !loop && Elapsed >= Length) m_Offset = 0f;
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.unscaledTime + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Offset = 0f;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Offset = Elapsed;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime = Time.unscaledTime;
        }

        /// <summary>
        /// The curve is dropped here, unlike Unity, which applies it to the chosen property of the
        /// source.
        /// </summary>
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
