// Stand-in for Unity's Time: a simulated clock advanced by the host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;
        private static bool s_InFixed;
        private static float s_DeltaTime;

        public static float time { get; private set; }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Here this is the simulated unscaled clock, which moves only when a frame begins, while
        /// Unity's value is real elapsed time and also advances within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            unscaledTime += frameTime;
            s_DeltaTime = frameTime * s_TimeScale;
            time += s_DeltaTime;
        }

        internal static void BeginFixed()
        {
            s_InFixed = true;
            fixedTime += fixedDeltaTime;
        }

        internal static void EndFixed() { s_InFixed = false; }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_InFixed = false;
            s_DeltaTime = 0f;
            time = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
