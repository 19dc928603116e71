/*
 * Holds one captured Unity log entry as a value type, so storing or selecting it copies its
 * fields, and maps the five LogType values to text colors: white for logs and asserts, red for
 * errors and exceptions, yellow for warnings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Debugging.Console
{
    /// <summary>
    /// Log message
    /// </summary>
    public struct LogMessage
    {
        public string message;
        public string stackTrace;
        public LogType type;

        /// <summary>
        /// Colors of log types
        /// </summary>
        private static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow }
    };

        public static Color GetLogMessageColor(LogType type)
        {
            return logTypeColors[type];
        }
    }
}
