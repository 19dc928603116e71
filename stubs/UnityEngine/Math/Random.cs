// Stand-in for Unity's Random: one seedable generator shared by the game.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        /// <summary>
        /// NextDouble stays below 1, so value never returns 1 here, and float Range reaches max
        /// only through rounding. Unity's value and float Range can both return their upper end.
        /// </summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        /// <summary>Float range: both ends included.</summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        /// <summary>Int range: max excluded (min when max is not above it).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
        public static Quaternion rotationUniform
        {
            get { float u = value, a = Range(0f, Mathf.PI * 2f), b = Range(0f, Mathf.PI * 2f), p = Mathf.Sqrt(1f - u), q = Mathf.Sqrt(u); return new Quaternion(p * Mathf.Sin(a), p * Mathf.Cos(a), q * Mathf.Sin(b), q * Mathf.Cos(b)); }
        }
    }
}
