// Stand-in for Unity's QualitySettings: the project's quality level names and the current level.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_Level;

        /// <summary>The quality levels of the project, lowest first; the start program may change them.</summary>
        public static string[] names { get; set; } = { "Low", "Medium", "High" };

        public static int GetQualityLevel() { return s_Level; }

        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
