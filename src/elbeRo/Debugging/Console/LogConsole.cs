/*
 * Collects every Unity log message that LogCallback forwards into a per-instance list and draws it
 * as a clickable list, with a detail pane for the selected entry's message and stack trace, plus a
 * command line. The constructor subscribes HandleLogCallback to LogCallback.OnLogCallback and
 * Dispose unsubscribes it, so each instance keeps receiving messages until it is disposed.
 * Commands are registered statically by name through RegisterCommand. ExecuteCommand looks up the
 * first space-separated word, passes the remaining words as arguments, and logs the delegate's
 * returned string, which comes back into the list through the same log callback. The command
 * history and its cursor are static and shared by all instances, while the logs, selection, scroll
 * positions and typed text belong to one instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using elbeRo.Debugging.Logging;

namespace elbeRo.Debugging.Console
{
    /// <summary>
    /// Custom console of unity inspector
    /// </summary>
    public class LogConsole : AbstractConsole
    {
        #region Fields

        /// <summary>
        /// Static map from command word to handler, shared by all console instances; lookup uses
        /// the default case-sensitive string comparison.
        /// </summary>
        private static Dictionary<string, CommandDelegate> consoleCommandDelegates = new Dictionary<string, CommandDelegate>();
        /// <summary>
        /// Every executed command in order, including words with no registered handler, because
        /// ExecuteCommand records the command before looking it up.
        /// </summary>
        private static List<string> commandStack = new List<string>();
        /// <summary>
        /// History cursor for Up/Down browsing; it is set to commandStack.Count, one past the
        /// newest entry, after executing or editing, so the first Up selects the newest command.
        /// </summary>
        private static int commandIndex = 0;

        /// <summary>
        /// Built in the first OnGUI call of this instance and reused afterwards.
        /// </summary>
        private GUIStyle logListStyle;

        private List<LogMessage> logs = new List<LogMessage>();
        /// <summary>
        /// Copy of the clicked entry, since LogMessage is a struct; it stays shown until Clear Log
        /// resets it to null.
        /// </summary>
        private LogMessage? selectedLog = null;

        private Vector2 logScrollPosition = Vector2.zero;
        private Vector2 stackTraceScrollPosition = Vector2.zero;

        private string command = string.Empty;

        #endregion

        #region Properties

        public override string Name
        {
            get { return "Console"; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="LogConsole"/> class.
        /// </summary>
        public LogConsole()
        {
            // From here the event holds a reference to this instance until Dispose removes the
            // handler.
            LogCallback.OnLogCallback += HandleLogCallback;
        }

        /// <summary>
        /// Handles the log callback.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="stackTrace">Stack trace.</param>
        /// <param name="type">Type.</param>
        private void HandleLogCallback(string message, string stackTrace, LogType type)
        {
            // Entries accumulate in arrival order until the Clear Log button empties the list.
            logs.Add(new LogMessage()
            {
                message = message,
                stackTrace = stackTrace,
                type = type
            });
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public override void Dispose()
        {
            LogCallback.OnLogCallback -= HandleLogCallback;
        }

        /// <summary>
        /// Executes the command function.
        /// </summary>
        /// <param name="command">Command.</param>
        private static void ExecuteCommand(string command)
        {
            // The echo arrives through the log callback, so it is listed before the handler's
            // result.
            Debug.Log("Command: " + command);
            // Recorded before the lookup, so unknown commands still appear in the history.
            commandStack.Add(command);

            // Parse command
            var commandParts = command.Split(' ');
            // Example: "spawn enemy 3" runs the handler for "spawn" with ["enemy", "3"]; two
            // spaces in a row produce an empty-string argument, and a leading space makes the
            // first word empty, so nothing matches.
            if (commandParts.Length > 0 && consoleCommandDelegates.ContainsKey(commandParts[0]) == true)
            {
                // Get string array without first element
                var args = System.Text.RegularExpressions.Regex.Split(command, " ").Skip(1).ToArray();

                // Invoke command with arguments
                Debug.Log(consoleCommandDelegates[commandParts[0]](args));
            }
        }

        /// <summary>
        /// Registers the command.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="commandDelegate">Command delegate.</param>
        public static void RegisterCommand(string command, CommandDelegate commandDelegate)
        {
            // A second registration under the same word is combined with the existing delegate, so
            // every handler runs and, by multicast delegate rules, only the last one's return
            // value is logged.
            if (consoleCommandDelegates.ContainsKey(command) == true)
            {
                consoleCommandDelegates[command] += commandDelegate;
            }
            else
            {
                consoleCommandDelegates[command] = commandDelegate;
            }
        }

        #region UI

        /// <summary>
        /// Console window GUI.
        /// </summary>
        public override void OnGUI()
        {
            // White 32-point wrapped text, 1-pixel padding on every side, and a new 2x2 texture as
            // the hover background so the row under the mouse stands out.
            if (logListStyle == null)
            {
                logListStyle = new GUIStyle();
                logListStyle.normal.textColor = Color.white;
                logListStyle.fontSize = 32;
                var hoverTex = new Texture2D(2, 2);
                logListStyle.hover.background = logListStyle.onHover.background = hoverTex;
                logListStyle.padding.left = logListStyle.padding.right = logListStyle.padding.top = logListStyle.padding.bottom = 1;
                logListStyle.wordWrap = true;
            }

            // Toolbar
            GUILayout.BeginHorizontal();
            {
                // The selection is cleared too, so the detail pane never shows an entry that was
                // removed.
                if (GUILayout.Button("Clear Log") == true)
                {
                    selectedLog = null;
                    logs.Clear();
                }
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            // Log list
            logScrollPosition = GUILayout.BeginScrollView(logScrollPosition, "box");
            // Each row changes the content color to its log type's color; the saved color is
            // restored after the loop.
            var oldColor = GUI.contentColor;
            for (int i = 0; i < logs.Count; ++i)
            {
                var log = logs[i];

                GUI.contentColor = LogMessage.GetLogMessageColor(log.type);
                // Rows are buttons so that clicking one selects it; the whole list is laid out
                // again on every GUI event.
                if (GUILayout.Button(log.message, logListStyle) == true)
                {
                    selectedLog = log;
                }
            }
            GUI.contentColor = oldColor;
            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            {
                // The detail pane takes a quarter of the screen height, e.g. 270 pixels on a
                // 1080-pixel screen.
                stackTraceScrollPosition = GUILayout.BeginScrollView(stackTraceScrollPosition, "box", GUILayout.Height(Screen.height * 0.25f));
                if (selectedLog != null)
                {
                    oldColor = GUI.contentColor;
                    GUI.contentColor = LogMessage.GetLogMessageColor(selectedLog.Value.type);
                    GUILayout.Label(selectedLog.Value.message + "\n\n" + selectedLog.Value.stackTrace, GUILayout.ExpandWidth(true));
                    GUI.contentColor = oldColor;
                }
                else
                {
                    GUILayout.Label(string.Empty, GUILayout.ExpandWidth(false));
                }
                GUILayout.EndScrollView();

                // The button is evaluated first, so it is drawn even when nothing is selected; the
                // click only copies when an entry is selected.
                if (GUILayout.Button("Copy", GUILayout.ExpandWidth(false)) == true && selectedLog != null)
                {
                    // Fully qualified because elbeRo.Debugging.GUIUtility would otherwise be
                    // found first from this namespace. The clipboard gets the same text the detail
                    // pane shows.
                    var clipboardProperty = typeof(UnityEngine.GUIUtility).GetProperty("systemCopyBuffer", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    // The property is static, so the target object passed is null.
                    clipboardProperty.SetValue(null, (selectedLog.Value.message + "\n\n" + selectedLog.Value.stackTrace), null);
                }
            }
            GUILayout.EndHorizontal();

            // Handle enter key for console commands
            if (Event.current.type == EventType.KeyDown && GUI.GetNameOfFocusedControl() == "commandInput")
            {
                // Key handling runs only while the field named "commandInput" has focus. A Return
                // event equal to the plain "return" keyboard event is handled here; other Return
                // key-downs are caught by the KeyCode switch below.
                if (Event.current == Event.KeyboardEvent("return"))
                {
                    if (string.IsNullOrEmpty(command) == false)
                    {
                        ExecuteCommand(command);
                        command = string.Empty;
                        // Moving the cursor past the newest entry restarts browsing from the end.
                        commandIndex = commandStack.Count;
                    }
                }
                else
                {
                    switch (Event.current.keyCode)
                    {
                        case KeyCode.Return:
                            if (string.IsNullOrEmpty(command) == false)
                            {
                                ExecuteCommand(command);
                                command = string.Empty;
                                commandIndex = commandStack.Count;
                            }
                            break;
                        case KeyCode.UpArrow:
                            // Example with history ["a", "b", "c"] and cursor 3: Up gives 2 ("c"),
                            // then 1 ("b"), then stays at 0 ("a"). With an empty history the Count
                            // check leaves the text unchanged.
                            commandIndex = Mathf.Clamp(commandIndex - 1, 0, commandStack.Count - 1);
                            command = (commandStack.Count <= 0 || commandIndex < 0) ? command : commandStack[commandIndex];
                            break;
                        case KeyCode.DownArrow:
                            // Down stops at the newest entry (Count - 1) instead of returning to
                            // an empty line.
                            commandIndex = Mathf.Clamp(commandIndex + 1, 0, commandStack.Count - 1);
                            command = (commandStack.Count <= 0 || commandIndex < 0) ? command : commandStack[commandIndex];
                            break;
                    }
                }
            }

            // Command field
            GUILayout.BeginHorizontal();
            {
                // Command input
                GUI.SetNextControlName("commandInput");
                var newCommand = GUILayout.TextField(command, GUILayout.ExpandWidth(true));
                // Only a change the user typed moves the history cursor back past the newest
                // entry.
                if (command != newCommand)
                {
                    command = newCommand;
                    commandIndex = commandStack.Count;
                }

                // Shortcut to input
                if (GUI.GetNameOfFocusedControl() == string.Empty)
                {
                    GUI.FocusControl("commandInput");
                }

                // Execute
                if (GUILayout.Button("OK", GUILayout.ExpandWidth(false)) == true)
                {
                    // Same rule as Enter: empty input runs nothing and is not added to the
                    // history.
                    if (string.IsNullOrEmpty(command) == false)
                    {
                        ExecuteCommand(command);
                        command = string.Empty;
                        commandIndex = commandStack.Count;
                    }
                }
            }
            GUILayout.EndHorizontal();

            // Restore color
            GUI.contentColor = Color.white;
        }

        #endregion

        #endregion

        #region
        /// <summary>
        /// Console command delegate
        /// </summary>
        public delegate string CommandDelegate(params string[] args);
        #endregion
    }
}
