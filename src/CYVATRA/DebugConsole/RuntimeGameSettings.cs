/*
 * Registers developer console commands in the static constructor and implements each as a handler
 * that takes the command's arguments and returns the text to display. The commands add coins,
 * delete player prefs, take screenshots and toggle the stats display; unrecognised arguments
 * return "try --help". Screenshots run as a coroutine so the console can be hidden for the
 * captured frame.
 */
namespace CYVATRA.DebugConsole
{
    using elbeRo.Platform;
    using elbeRo.Singleton;
    using System;

    public static class RuntimeGameSettings
    {
        static RuntimeGameSettings()
        {
            DeveloperConsole.RegisterCommand("help", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.PrintHelp));
            DeveloperConsole.RegisterCommand("rosebud", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.AddCredits));
            DeveloperConsole.RegisterCommand("playerprefs", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.HandlePlayerPrefsCommands));
            DeveloperConsole.RegisterCommand("screenshot", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.HandleScreenshotCommands));
            DeveloperConsole.RegisterCommand("achievements", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.HandleAchievementsCommands));
            DeveloperConsole.RegisterCommand("stats", new DeveloperConsole.CommandDelegate(RuntimeGameSettings.HandleStatsCommands));
        }

        /// <summary>
        /// Calling this empty method makes the runtime run the static constructor, which registers
        /// the commands; it does nothing else.
        /// </summary>
        public static void Initialize()
        {
        }

        private static string PrintHelp(string[] args)
        {
            System.Text.StringBuilder returnCommand = new System.Text.StringBuilder();
            returnCommand.Append("help" + "\n");
            returnCommand.Append("rosebud - 1000 credits" + "\n");
            returnCommand.Append("playerprefs - playerprefs commands" + "\n");
            returnCommand.Append("screenshot - screen shot commands" + "\n");
            returnCommand.Append("achievements - screen shot commands" + "\n");
            returnCommand.Append("stats - game client stats commands" + "\n");
            return returnCommand.ToString();
        }

        private static string AddCredits(params string[] args)
        {
            // Adds 1000 credits of MoneyType.Coin.
            LocalPlayer.AddCredits(1000, MoneyType.Coin, null, null);
            return "1000 Credits Added";
        }

        private static string HandlePlayerPrefsCommands(params string[] args)
        {
            if (args.Length > 0)
            {
                // Arguments are compared exactly and case-sensitively; "--delete" with no key
                // falls through to the final "try --help".
                if (args[0] == "--deleteall")
                {
                    PlayerPrefsManager.DeleteAll();
                    return "PlayerPrefs all deleted";
                }
                else if (args[0] == "--delete")
                {
                    if (args.Length > 1)
                    {
                        PlayerPrefsManager.DeleteKey(args[1]);
                        return "PlayerPrefs key deleted: " + args[1];
                    }
                }
                else if (args[0] == "--help")
                {
                    return "--skip - skip tutorial";
                }
            }

            return "try --help";
        }

        private static string HandleScreenshotCommands(params string[] args)
        {
            // Stays 1 unless "--size" and a value follow; a value that does not parse makes
            // TryParse set size to 0.
            int size = 1;

            if (args.Length > 1 && args[0] == "--size")
            {
                int.TryParse(args[1], out size);
            }

            // The handler returns an empty reply at once; the capture happens later in the
            // coroutine.
            elbeRo.General.Coroutine.Create(TakeScreenshot(size), true, null);

            return string.Empty;
        }

        private static System.Collections.IEnumerator TakeScreenshot(int size = 1)
        {
            // Hiding the console and waiting for the end of the frame lets the captured frame
            // render without the console.
            DeveloperConsole.HideGUI = true;

            yield return new UnityEngine.WaitForEndOfFrame();
            string now = System.DateTime.Now.ToString("yyyyMMdd");
            // The name joins the current date as yyyyMMdd, "_v" and the bundle version.
            string fileName = string.Format("{0}_v{1}", now, RuntimePlayerSettings.BundleVersion);

            elbeRo.General.ScreenshotCreator.PerformScreenshot(true, fileName, size);
            // A second frame passes after the capture before the console shows again.
            yield return new UnityEngine.WaitForEndOfFrame();
            DeveloperConsole.HideGUI = false;
        }

        private static string HandleAchievementsCommands(params string[] args)
        {
            return "try --help";
        }

        private static string HandleStatsCommands(params string[] args)
        {
            string returnCommand = string.Empty;
            // A missing first argument switches on null and so matches no case.
            switch (args.Length > 0 ? args[0] : null)
            {
                case "--show":
                    int enable;
                    // "--show 1" or any other non-zero number enables the stats display and
                    // "--show 0" disables it; a missing or non-numeric value leaves the reply
                    // empty, which becomes "try --help".
                    if (args.Length > 1 && int.TryParse(args[1], out enable))
                    {
                        MonoBehaviourSingleton<DeveloperConsole>.Instance.ShowStats(enable != 0 ? true : false);
                        returnCommand = "stats display enabled: " + (enable != 0 ? true : false);
                    }
                    break;
            }

            if (returnCommand == string.Empty)
            {
                returnCommand = "try --help";
            }

            return returnCommand;
        }
    }
}
