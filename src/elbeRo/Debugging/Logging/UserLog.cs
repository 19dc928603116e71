/*
 * Per-user logging wrappers around UnityEngine.Debug. Each group is marked Conditional on its own
 * symbol (USER_UK, USER_MK, USER_MK2), so the compiler removes its calls, argument evaluation
 * included, unless the calling code defines that symbol. Messages are turned into text with
 * ToString, so a null message throws NullReferenceException. The private helpers build a message
 * with a numbered, colored stack trace: FormatLog walks the current stack, skips the leading
 * frames that belong to UserLog, takes the file and line of the first other frame, and appends
 * every frame from there through FormatStackTraceFrame; LogFormattedError then hands the result to
 * non-public Debug methods found by reflection.
 */
using System.Reflection;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace elbeRo.Debugging.Logging
{
    /// <summary>
    /// Helperclass for project specific logging
    /// </summary>
    public static class UserLog
    {
        #region UK

        [System.Diagnostics.Conditional("USER_UK")]
        public static void Log_UK(System.Object message)
        {
            Debug.Log(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_UK")]
        public static void Log_UK(System.Object message, UnityEngine.Object context)
        {
            Debug.Log(message.ToString(), context);
        }

        [System.Diagnostics.Conditional("USER_UK")]
        public static void LogError_UK(System.Object message)
        {
            Debug.LogError(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_UK")]
        public static void LogError_UK(System.Object message, UnityEngine.Object context)
        {
            Debug.LogError(message.ToString(), context);
        }

        [System.Diagnostics.Conditional("USER_UK")]
        public static void LogWarning_UK(System.Object message)
        {
            Debug.LogWarning(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_UK")]
        public static void LogWarning_UK(System.Object message, UnityEngine.Object context)
        {
            Debug.LogWarning(message.ToString(), context);
        }

        #endregion

        #region MK

        /// <summary>
        /// Takes a string, so no ToString call is made and the message goes straight to Debug.Log.
        /// </summary>
        [System.Diagnostics.Conditional("USER_MK")]
        public static void Log_MK(string message, bool asJumpableError = true, bool logUser = true)
        {
            Debug.Log(message);
        }

        [System.Diagnostics.Conditional("USER_MK")]
        public static void LogError_MK(System.Object message)
        {
            Debug.LogError(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_MK")]
        public static void LogWarning_MK(System.Object message)
        {
            Debug.LogWarning(message.ToString());
        }

        #endregion

        #region MK2

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void Log_MK2(System.Object message)
        {
            Debug.Log(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void Log_MK2(System.Object message, UnityEngine.Object context)
        {
            Debug.Log(message.ToString(), context);
        }

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void LogError_MK2(System.Object message)
        {
            Debug.LogError(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void LogError_MK2(System.Object message, UnityEngine.Object context)
        {
            Debug.LogError(message.ToString(), context);
        }

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void LogWarning_MK2(System.Object message)
        {
            Debug.LogWarning(message.ToString());
        }

        [System.Diagnostics.Conditional("USER_MK2")]
        public static void LogWarning_MK2(System.Object message, UnityEngine.Object context)
        {
            Debug.LogWarning(message.ToString(), context);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Example: message "Missing file" with user "tools" becomes "[tools]: Missing file\n\n"
        /// before the stack trace is appended; with no user, only the blank line is added.
        /// </summary>
        private static void LogFormattedError(string message, bool jumpable = true, string user = null)
        {
            int lineNr;
            string fileName;

            if (user != null)
            {
                message = string.Format("[{1}]: {0}\n\n", message, user);
            }
            else
            {
                message = message + "\n\n";
            }

            // fileName and lineNr come from the first stack frame outside UserLog.
            var formattedMessage = FormatLog(message, out fileName, out lineNr);

            // The jumpable path passes the file, line and column 0 to LogPlayerBuildError; the
            // other path calls Internal_Log with 0 and a null context. Both non-public methods are
            // looked up by name on every call.
            if (jumpable == true)
            {
                var methodInfo = typeof (Debug).GetMethod("LogPlayerBuildError", BindingFlags.NonPublic | BindingFlags.Static);
                methodInfo.Invoke(null, new object[] { formattedMessage, fileName, lineNr, 0 });
            }
            else
            {
                var methodInfo = typeof (Debug).GetMethod("Internal_Log", BindingFlags.NonPublic | BindingFlags.Static);
                methodInfo.Invoke(null, new object[] { 0, formattedMessage, null });
            }
        }

        private static string FormatLog(string message, out string fileName, out int lineNr)
        {
            var stackTrace = new StackTrace(true);
            var stackFrames = stackTrace.GetFrames();

            var firstRealFrame = false;
            fileName = string.Empty;
            lineNr = 0;
            var skippedTraces = 0;

            for (int i = 0; i < stackFrames.Length; i++)
            {
                var method = stackFrames[i].GetMethod();

                if (firstRealFrame == false)
                {
                    // Only the leading run of UserLog frames is skipped, and the count is kept for
                    // numbering the printed frames.
                    if (method.DeclaringType == typeof (UserLog))
                    {
                        skippedTraces++;
                        continue;
                    }
                    else
                    {
                        fileName = stackFrames[i].GetFileName();
                        // Turns an absolute path into a project-relative one: with dataPath
                        // "/proj/Assets", six characters are removed, so
                        // "/proj/Assets/Scripts/A.cs" becomes "Assets/Scripts/A.cs".
                        if (fileName != null && fileName.Contains("Assets") == true)
                        {
                            // Abs -> Rel path
                            fileName = fileName.Remove(0, Application.dataPath.Length - "Assets".Length);
                        }

                        lineNr = stackFrames[i].GetFileLineNumber();
                        firstRealFrame = true;

                        // Print first valid trace
                        message = FormatStackTraceFrame(message, stackFrames, skippedTraces, i, method);
                    }
                }
                else
                {
                    // Once the first frame outside UserLog is found, every later frame is
                    // appended, whatever type declares it.
                    message = FormatStackTraceFrame(message, stackFrames, skippedTraces, i, method);
                }
            }

            return message;
        }

        #endregion

        /// <summary>
        /// Format Stack trace frame.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="stackFrames">Stack frames.</param>
        /// <param name="skippedTraces">Skipped traces.</param>
        /// <param name="i">The index.</param>
        /// <param name="method">Method.</param>
        private static string FormatStackTraceFrame(string message, StackFrame[] stackFrames, int skippedTraces, int i, MethodBase method)
        {
            // Builds a signature such as "Int32 count, String name" from CLR type names.
            var parameters = method.GetParameters();
            var parameterStr = string.Empty;
            for (int k = 0; k < parameters.Length; k++)
            {
                parameterStr += string.Format("{0} {1}", parameters[k].ParameterType.Name, parameters[k].Name);

                if (k < parameters.Length - 1)
                {
                    parameterStr += ", ";
                }
            }

            string frameFileName = stackFrames[i].GetFileName();
            if (frameFileName != null && frameFileName.Contains("Assets") == true)
            {
                // Abs -> Rel path
                frameFileName = frameFileName.Remove(0, Application.dataPath.Length - "Assets".Length);
            }

            // Rich-text color used for the method name and the line number.
            string methodInfoColor = "blue";
            methodInfoColor = "cyan";

            // Numbering starts at 1 for the first printed frame: with 2 skipped frames, i = 2
            // prints " 1" and i = 3 prints " 2", each padded to two characters.
            message += string.Format("{0}:\t<color={4}><b>{1}.{2}</b> ({3})</color> \n\t\t", (i - (skippedTraces - 1)).ToString().PadLeft(2), method.DeclaringType.FullName, method.Name, parameterStr, methodInfoColor);
            // Frames without a file name are labelled as internal library calls.
            message += string.Format((frameFileName == null) ? "(internal library call)\n\n" : "(at {0}:<color={2}><b>{1}</b></color>)\n\n", frameFileName, stackFrames[i].GetFileLineNumber(), methodInfoColor);

            return message;
        }
    }
}
