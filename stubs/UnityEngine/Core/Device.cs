// Stand-in for Unity's SystemInfo and Screen: the facts of a plain Android phone, which the
// start program and tests may change (the device id also by $UNITY_DEVICE_ID).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem { get; set; } = "Android OS 7.0 / API-24";
        public static string deviceUniqueIdentifier { get; set; } = System.Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "0123456789abcdef";
        public static int systemMemorySize { get; set; } = 3072;
        public static int graphicsMemorySize { get; set; } = 512;
        public static int processorCount { get; set; } = 4;
        public static int graphicsShaderLevel { get; set; } = 35;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static float dpi { get; set; } = 440f;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
