// Stand-in for Unity's Debug: the log goes to standard output and to Application.logMessageReceived.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, unlike Unity, where release builds report false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        /// <summary>Where the log is written; the start program and tests may replace it.</summary>
        public static System.IO.TextWriter Output = Console.Out;

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
            string prefix = type == LogType.Log ? string.Empty : type + ": ";
            Output.WriteLine(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message, Environment.StackTrace); }
        /// <summary>
        /// The context object is dropped by every overload here; Unity links the console entry to
        /// it.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, Environment.StackTrace); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message, Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, Environment.StackTrace); }
        public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }

        /// <summary>
        /// The drawing methods and DebugBreak do nothing here; in the editor Unity draws the lines
        /// and pauses play.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void DebugBreak() { }
    }
}
