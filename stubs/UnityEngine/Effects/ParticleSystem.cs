// Stand-in for UnityEngine.ParticleSystem: plain play state (playing, paused, stopped, time, emission on or off); no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EnableEmission = true;
        private bool m_Playing;
        private bool m_Paused;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && m_EnableEmission; } }
        public float time { get; set; }
        public int particleCount { get { return 0; } }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EnableEmission; } set { m_System.m_EnableEmission = value; } }
        }

        private void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }

        public void Play(bool withChildren = true) { Each(withChildren, ps => { ps.m_Playing = true; ps.m_Paused = false; }); }
        public void Pause(bool withChildren = true) { Each(withChildren, ps => { if (ps.m_Playing) ps.m_Paused = true; }); }
        public void Stop(bool withChildren = true) { Each(withChildren, ps => { ps.m_Playing = false; ps.m_Paused = false; }); }
        public void Clear(bool withChildren = true) { }
        /// <summary>Moves time on (from zero with restart) and leaves the system paused there, as Unity does.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            Each(withChildren, ps => { ps.time = restart ? t : ps.time + t; ps.m_Playing = true; ps.m_Paused = true; });
        }
    }
}
