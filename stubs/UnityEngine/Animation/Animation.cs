// Stand-in for Unity's legacy Animation component and WrapMode: plain state, no clip is sampled.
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

    public class Animation : Behaviour
    {
        [SerializeField] private WrapMode m_WrapMode;

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
