// Stand-in for UnityEngine.ParticleSystem: plain play state (playing, paused, stopped, time, emission on or off and its rate); no particles are made, but the system counts as alive while it would have some: while it emits (always when looping, else for duration) and for startLifetime after that or after Stop, until Clear.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EnableEmission = true;
        [SerializeField] private float m_EmissionRate = 10f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private float m_StartLifetime = 5f;
        [SerializeField] private float m_RateOverDistanceMultiplier = 1f;
        [SerializeField] private float m_StartSizeMultiplier = 1f;
        [SerializeField] private ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private float m_Since;
        private float m_EmittedUntil = float.NegativeInfinity;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && m_EnableEmission && (m_Loop || time < m_Duration); } }
        public float time
        {
            get { return isPlaying ? m_Time + Time.time - m_Since : m_Time; }
            set { m_Time = value; m_Since = Time.time; }
        }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float duration { get { return m_Duration; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        /// <summary>The emission rate over time (the old single property).</summary>
        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EnableEmission; } set { m_System.m_EnableEmission = value; } }
            public MinMaxCurve rate { get { return new MinMaxCurve(m_System.m_EmissionRate); } set { m_System.m_EmissionRate = value.constant; } }
            public float rateOverDistanceMultiplier { get { return m_System.m_RateOverDistanceMultiplier; } set { m_System.m_RateOverDistanceMultiplier = value; } }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public ParticleSystemScalingMode scalingMode { get { return m_System.m_ScalingMode; } set { m_System.m_ScalingMode = value; } }
            public float startSizeMultiplier { get { return m_System.m_StartSizeMultiplier; } set { m_System.m_StartSizeMultiplier = value; } }
        }

        private void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }

        /// <summary>The time until which particles were given out, as far as known now.</summary>
        private float EmittedUntil
        {
            get
            {
                if (!m_Playing || !m_EnableEmission) return m_EmittedUntil;
                float end = m_Loop ? Time.time : Time.time - Mathf.Max(0f, time - m_Duration);
                return Mathf.Max(m_EmittedUntil, end);
            }
        }

        public void Play(bool withChildren = true)
        {
            Each(withChildren, ps =>
            {
                ps.time = ps.m_Playing ? ps.time : 0f;
                ps.m_Playing = true;
                ps.m_Paused = false;
            });
        }
        public void Pause(bool withChildren = true) { Each(withChildren, ps => { if (ps.m_Playing) { ps.m_Time = ps.time; ps.m_Paused = true; } }); }
        public void Stop(bool withChildren = true)
        {
            Each(withChildren, ps =>
            {
                ps.m_EmittedUntil = ps.EmittedUntil;
                ps.m_Playing = false;
                ps.m_Paused = false;
            });
        }
        /// <summary>Gives out count particles at once: the system has particles for startLifetime from now.</summary>
        public void Emit(int count) { if (count > 0) m_EmittedUntil = Mathf.Max(EmittedUntil, Time.time); }
        /// <summary>Removes the particles that are out; an emitting system keeps giving out new ones.</summary>
        public void Clear(bool withChildren = true) { Each(withChildren, ps => ps.m_EmittedUntil = float.NegativeInfinity); }
        /// <summary>Moves time on (from zero with restart) and leaves the system paused there, as Unity does.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            Each(withChildren, ps => { ps.m_Time = restart ? t : ps.time + t; ps.m_Since = Time.time; ps.m_Playing = true; ps.m_Paused = true; });
        }

        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, ps => alive |= ps.isEmitting || ps.m_Paused || Time.time < ps.EmittedUntil + ps.m_StartLifetime);
            return alive;
        }
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }
}
