using UnityEngine;
using System;

namespace elbeRo.Debugging.Logging
{
    /// <summary>
    /// Forwards Unity log messages to subscribers
    /// </summary>
    internal static class LogCallback
    {
        /// <summary>
        /// The log delegate type
        /// </summary>
        public delegate void LogDelegate(string message, string stackTrace, LogType type);

        /// <summary>
        /// Occurs when callback event.
        /// </summary>
        public static event LogDelegate OnLogCallback;

        private static UnityEngine.Application.LogCallback logCallback;

        /// <summary>
        /// Initializes the <see cref="LogCallback"/> class.
        /// </summary>
        static LogCallback()
        {
            if (logCallback == null)
            {
                logCallback = new UnityEngine.Application.LogCallback(HandleLogCallback);
            }

            // The static constructor runs once, on first use of the class, normally when the first
            // console subscribes. Messages logged before that are not forwarded, and this
            // subscription is never removed.
            Application.logMessageReceived += logCallback;
        }

        /// <summary>
        /// Handles the log callback.
        /// </summary>
        /// <param name='message'>Message.</param>
        /// <param name='stackTrace'>Stack trace.</param>
        /// <param name='type'>Type.</param>
        private static void HandleLogCallback(string message, string stackTrace, LogType type)
        {
            // With no subscribers, messages are dropped.
            if (OnLogCallback != null)
            {
                OnLogCallback.Invoke(message, stackTrace, type);
            }
        }
    }
}
