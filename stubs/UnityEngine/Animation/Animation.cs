// Stand-in for Unity's legacy Animation component, AnimationState, AnimationBlendMode and
// WrapMode: no clip is sampled, but each state's time runs with its speed while it is enabled,
// so a state playing once ends (and goes back to time 0) after its clip's length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    /// <summary>
    /// One clip of an Animation. Time is worked out from Time.time when read.
    /// </summary>
    public sealed class AnimationState
    {
        private readonly Animation m_Animation;
        private bool m_Enabled;
        private float m_Speed = 1f;
        private float m_Time;
        private float m_Since;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_Animation = animation;
            this.clip = clip;
            this.name = name;
            weight = 1f;
        }

        /// <summary>Tests true while it exists, like Unity's tracked references.</summary>
        public static implicit operator bool(AnimationState state) { return state != null; }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public bool enabled
        {
            get { Evaluate(); return m_Enabled; }
            set { Bake(); m_Enabled = value; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { Bake(); m_Speed = value; }
        }

        /// <summary>
        /// Clamp modes stop at the clip's end; Loop and PingPong keep counting.
        /// </summary>
        public float time
        {
            get
            {
                Evaluate();
                float t = m_Time + (m_Enabled ? (Time.time - m_Since) * m_Speed : 0f);
                return EffectiveWrapMode == WrapMode.ClampForever ? Mathf.Min(t, length) : t;
            }
            set { m_Time = value; m_Since = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        private WrapMode EffectiveWrapMode
        {
            get { return wrapMode != WrapMode.Default ? wrapMode : m_Animation.wrapMode; }
        }

        internal void Play()
        {
            time = 0f;
            weight = 1f;
            m_Enabled = true;
        }

        internal void Stop()
        {
            m_Enabled = false;
            time = 0f;
        }

        private void Bake()
        {
            Evaluate();
            if (m_Enabled) m_Time += (Time.time - m_Since) * m_Speed;
            m_Since = Time.time;
        }

        /// <summary>
        /// A state playing once (Default, Once) stops and rewinds when it reaches its end.
        /// </summary>
        private void Evaluate()
        {
            WrapMode mode = EffectiveWrapMode;
            if (m_Enabled && (mode == WrapMode.Default || mode == WrapMode.Once) && length > 0f
                && m_Time + (Time.time - m_Since) * m_Speed >= length)
            {
                Stop();
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private WrapMode m_WrapMode;
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<string> m_ClipNames = new List<string>();
        [System.NonSerialized] private List<AnimationState> m_States;

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        /// <summary>True while one of its states plays.</summary>
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States) if (state.enabled) return true;
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.Find(s => s.name == name); }
        }

        private List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    for (int i = 0; i < m_Clips.Count; i++)
                        m_States.Add(new AnimationState(this, m_Clips[i], i < m_ClipNames.Count ? m_ClipNames[i] : (m_Clips[i] != null ? m_Clips[i].name : string.Empty)));
                }
                return m_States;
            }
        }

        /// <summary>Adds a clip under the name; a clip of that name is replaced.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            int index = m_ClipNames.IndexOf(newName);
            if (index >= 0)
            {
                m_Clips[index] = clip;
                if (m_States != null) m_States[index] = new AnimationState(this, clip, newName);
                return;
            }

            m_Clips.Add(clip);
            m_ClipNames.Add(newName);
            if (m_States != null) m_States.Add(new AnimationState(this, clip, newName));
        }

        /// <summary>Plays the default clip; false without one.</summary>
        public bool Play()
        {
            if (m_Clip == null) return false;
            AnimationState state = States.Find(s => s.clip == m_Clip);
            if (state == null)
            {
                AddClip(m_Clip, m_Clip.name);
                state = States[States.Count - 1];
            }
            return Play(state.name);
        }

        /// <summary>Stops the other states and plays this one from the start; false if unknown.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState other in States) if (other != state) other.Stop();
            state.Play();
            return true;
        }

        /// <summary>Like Play: no blending is computed.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States) state.Stop();
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }
    }
}
