// Stand-in for Unity's SystemInfo and Screen: the facts of a plain Android phone, which the
// start program and tests may change (the device id also by $UNITY_DEVICE_ID).
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; set; } = "Android OS 7.0 / API-24";
        public static string deviceUniqueIdentifier { get; set; } = System.Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "0123456789abcdef";
        public static string deviceModel { get; set; } = "Generic Android Phone";
        public static string deviceName { get; set; } = "Phone";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
        public static int systemMemorySize { get; set; } = 3072;
        public static int graphicsMemorySize { get; set; } = 512;
        public static int processorCount { get; set; } = 4;
        public static int processorFrequency { get; set; } = 2000;
        public static string graphicsDeviceName { get; set; } = "Generic GPU";
        public static int graphicsShaderLevel { get; set; } = 35;
        public static bool supportsGyroscope { get; set; } = true;
        public static bool supportsVibration { get; set; } = true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static float dpi { get; set; } = 440f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
