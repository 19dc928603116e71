using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh engine, an empty save folder, and the log's errors collected
    /// so that a test can check that nothing went wrong.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>Everything logged since the test began (it survives the engine's resets).</summary>
        protected readonly StringWriter Log = new StringWriter();

        /// <summary>The errors, exceptions and failed assertions logged.</summary>
        protected List<string> Errors
        {
            get
            {
                return new List<string>(Log.ToString().Split('\n')).FindAll(line =>
                    line.StartsWith("Error: ", StringComparison.Ordinal) || line.StartsWith("Exception: ", StringComparison.Ordinal) || line.StartsWith("Assert: ", StringComparison.Ordinal));
            }
        }
        private readonly string dataPath;

        /// <summary>The menu on screen.</summary>
        protected static string Menu { get { return elbeRo.UI.Window.MenuManager.Instance.CurrentMenu.name; } }

        /// <summary>The player's coins.</summary>
        protected static int Coins { get { return CYVATRA.LocalPlayer.GetCredits(MoneyType.Coin); } }

        /// <summary>A typed line, which must be understood.</summary>
        protected static void Run(string line)
        {
            Assert.True(Host.Commands.Run(line), line);
        }

        protected GameTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "cyvatra-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            Debug.Output = Log;
            Engine.Reset();
            Prime31.GoogleIABStandIn.Reset();
            SpilGames.Unity.SpilAdsStandIn.Reset();
            NewProcess();
        }

        /// <summary>
        /// Quits the game as the player does (PlayerPrefs are saved) and starts it again as a new
        /// process would (the old objects go while the game's quit flag is up).
        /// </summary>
        protected static void Restart()
        {
            Engine.Quit();
            Engine.Reset();
            NewProcess();
            Host.Scenes.SceneSetup.Start();
        }

        /// <summary>
        /// The game's statics as a new process has them (the tests' one process keeps them): the
        /// quit flag down, no mission controller, no event listeners, no device detected, no
        /// control defaults picked and the first quality level.
        /// </summary>
        private static void NewProcess()
        {
            typeof(elbeRo.General.CachedMonoBehaviour).GetProperty("IsApplicationShuttingDown").SetValue(null, false);
            typeof(CYVATRA.Game.Missions.QuestManager).GetField("questController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(elbeRo.Singleton.AbstractSingleton<elbeRo.EventSystems.EventSystem>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Platform.device = Platform.Device.UNKNOWN;
            Platform.type = Platform.DeviceType.UNKNOWN;
            Platform.os = Platform.OS.UNKNOWN;
            typeof(Platform).GetField("availableQualities", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, int>());
            typeof(ConfigGlobals).GetField("controlValues", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ConfigGlobals).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            QualitySettings.SetQualityLevel(0);
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
