using UnityEngine;

namespace elbeRo.Debugging
{
    /// <summary>
    /// The framework's log, written through Unity's Debug.
    /// </summary>
    public static class AltaroLog
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogException(System.Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
