/*
 * Drives the developer console through the simulated host and checks its effects. Each test opens
 * the console with OpenConsole or the corner taps, feeds typed lines, keys and taps through Run,
 * and reads back the text the host GUI drew in its last frame (Gui), the log, the screens'
 * description and game state such as coins, costumes, levels, quests and multiplayer settings.
 * Command types a line and submits it with Return. OpenConsole subscribes the framework's log
 * forwarder again before the first command so that command output reaches Log. Most tests finish
 * by asserting that no errors were logged.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using CYVATRA;
using CYVATRA.DebugConsole;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Missions;
using CYVATRA.Level;
using CYVATRA.Multiplayer;
using CYVATRA.Shop;
using CYVATRA.Show;
using CYVATRA.World;
using elbeRo.Database;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's developer console, held by the boot scene: opened by a key (or seven times
    /// seven taps in the corner), typed commands and the cheat pages.
    /// </summary>
    public class DeveloperConsoleTests : GameTest
    {
        /// <summary>
        /// Joins the last frame's GUI lines with newlines, so assertions can match text that spans
        /// lines, e.g. "Statistics\nGraphics:".
        /// </summary>
        private static string Gui { get { return string.Join("\n", HostGUI.LastFrame); } }

        /// <summary>Starts the game, closes the daily prize wheel and opens the console.</summary>
        private static void OpenConsole()
        {
            SceneSetup.Start();
            // As in a new process, the framework's log forwarding listens again (its static
            // constructor subscribed it once; the engine's reset dropped it).
            var forward = (Application.LogCallback)typeof(elbeRo.Debugging.AltaroLog).Assembly.GetType("elbeRo.Debugging.Logging.LogCallback")
                .GetField("logCallback", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Removing before adding leaves exactly one subscription: if the handler is still
            // attached, -= detaches it and += adds it back once, and if it is not attached, -=
            // does nothing.
            Application.logMessageReceived -= forward;
            Application.logMessageReceived += forward;
            // Runs one action's worth of frames so the boot scene, including the prize wheel that
            // "tap Close" dismisses, is up before any input.
            Engine.Run(Commands.FramesPerAction);
            Run("tap Close");
            Run("key Backslash");
            // The asterisks mark the selected tab, so this checks that the console opens on the
            // Log page with all eight pages listed.
            Assert.Contains("[*Log*] [Player] [Achievements] [Costumes] [Level] [General] [Mission] [Multiplayer]", Gui);
        }

        /// <summary>
        /// Types the text into the console's input field and submits it with Return, as a player at
        /// a keyboard would.
        /// </summary>
        private static void Command(string text)
        {
            Run("type " + text);
            Run("key Return");
        }

        [Fact]
        public void TheKeyOpensTheConsoleWhoseTypedCommandsAnswerInTheLogAndUpRecallsTheLast()
        {
            OpenConsole();
            // The balance before any command, so the +1000 from rosebud is checked whatever the
            // starting credits are.
            int coins = Coins;

            Command("help");
            // Help lists each command as "name - description" on its own line.
            Assert.Contains("rosebud - 1000 credits\nplayerprefs - playerprefs commands", Log.ToString());
            Command("rosebud");
            Assert.Equal(coins + 1000, Coins);
            Assert.Contains("1000 Credits Added", Log.ToString());

            // An unknown command is only written down (and kept for Up).
            int logged = Log.ToString().Length;
            Command("fly away");
            // Only the log's growth since 'logged' is compared, so an unknown command adds its
            // echo line and no answer.
            Assert.Equal("Command: fly away", Log.ToString().Substring(logged).Trim());
            // The braces show the input field, which is empty again after Return.
            Assert.EndsWith("{}  [OK]", Gui);
            // Each Up steps one entry further back through the submitted lines, newest first: 'fly
            // away', then 'rosebud'.
            Run("key UpArrow");
            Assert.EndsWith("{fly away}  [OK]", Gui);
            Run("key UpArrow");
            Assert.EndsWith("{rosebud}  [OK]", Gui);

            // The caret closes it; the balance shows in the shop.
            Run("key Caret");
            Assert.Empty(HostGUI.LastFrame);
            Run("tap Start");
            Run("tap Shop");
            // The shop shows the balance with thousands separators; with the invariant culture a
            // balance of 1000 reads "1,000".
            Assert.Contains("Shop | " + (coins + 1000).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void PlayerprefsScreenshotAchievementsAndStatsDoWhatTheirHandlersSay()
        {
            OpenConsole();
            // A plain PlayerPrefs key, which the console's --delete removes.
            PlayerPrefs.SetInt("Foo", 1);
            Command("playerprefs --delete Foo");
            Assert.False(PlayerPrefs.HasKey("Foo"));
            // A key stored through the manager with an extra argument; the same console command
            // removes it too, checked with HasKey's second argument set to true.
            elbeRo.Platform.PlayerPrefsManager.SetInt("Bar", 1, "secret");
            Command("playerprefs --delete Bar");
            Assert.False(elbeRo.Platform.PlayerPrefsManager.HasKey("Bar", true));
            // These three lines lack the arguments their handlers need; each answers with the hint
            // "try --help", counted below as whole log lines.
            Command("playerprefs");
            Command("achievements");
            Command("stats --show");
            Assert.Equal(3, Log.ToString().Split('\n').Count(l => l == "try --help"));

            // With the value 1 the stats display turns on and the GUI gains the Statistics panel.
            Command("stats --show 1");
            Assert.Contains("stats display enabled: True", Log.ToString());
            Assert.Contains("Statistics\nGraphics:", Gui);

            // The console is hidden for a frame while the picture is taken, then back.
            Run("type screenshot");
            // Return is pressed directly instead of through Run, so the test steps frame by frame
            // and cannot miss the short span in which HideGUI is set.
            HostInput.PressKey(KeyCode.Return);
            while (!DeveloperConsole.HideGUI) Engine.Step();
            while (DeveloperConsole.HideGUI) Engine.Step();
            // LastFrame still holds the frame drawn while the GUI was hidden, so [Close] only
            // shows again after one more step.
            Assert.DoesNotContain("[Close]", Gui);
            Engine.Step();
            Assert.Contains("[Close]", Gui);
            // Exactly one PNG with the version suffix _v1.0 ends up in the persistent data folder.
            Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*_v1.0.png"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void SevenTimesSevenTapsInTheCornerOpenTheConsoleWhichThenHoldsBackTheGamesTouches()
        {
            SceneSetup.Start();
            Engine.Run(Commands.FramesPerAction);
            // Forty-eight taps at pixel (10, 10) leave the console closed; the forty-ninth, seven
            // times seven, opens it.
            for (int i = 0; i < 48; i++) Run("tap 10 10");
            Assert.Empty(HostGUI.LastFrame);
            Run("tap 10 10");
            Assert.Contains("[Close]  v1.0", Gui);
            // While the console is open, TouchKit is switched off so the game gets no touches;
            // closing switches it back on.
            Assert.False(TouchKit.instance.enabled);

            Run("tap Close");
            Assert.Empty(HostGUI.LastFrame);
            Assert.True(TouchKit.instance.enabled);
        }

        [Fact]
        public void PlayerPageSetsTheCoinsAndResetsTheProgress()
        {
            OpenConsole();
            Run("tap Player");
            Run("tap Add 1000000 Credits");
            Assert.Equal(1000000, Coins);
            Run("tap Remove 1000000 Credits");
            Assert.Equal(0, Coins);

            // Everything: the costumes and levels won go, the first costume is worn.
            CostumeItem penguin = CostumeDatabase.GetCostumeItem(3);
            // Costume 3 is unlocked and worn and level 2 is unlocked, so Reset Everything has
            // progress to undo.
            penguin.IsUnlocked = true;
            CostumeManager.SetCostume(penguin);
            LevelManager.UnlockLevel(LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 2), false);
            Run("tap Reset Everything");
            Assert.False(penguin.IsUnlocked);
            // After the reset the cloud save holds costume 0 as selected; the lambda keeps the
            // target value, and -1 is only the default for a missing key.
            Assert.Equal(0, CloudSave.GetInt("SelectedCostume", (target, cloud) => target, -1));
            Assert.False(LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 2).IsUnlocked);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CostumesPageBuysWearsAndUpgradesACostume()
        {
            OpenConsole();
            // After the penguin is bought 1000 coins are left, and a speed upgrade then takes 250,
            // leaving 750.
            Run("earn 1000");
            CostumeItem penguin = CostumeDatabase.GetCostumeItem(3);
            Assert.False(penguin.IsUnlocked);

            Run("tap Costumes");
            // A name with a slash picks a button within a row, here Buy Costume in the Penguin
            // row.
            Run("tap Penguin/Buy Costume");
            Assert.True(penguin.IsUnlocked);
            Assert.Equal(1000, Coins);
            Run("tap Penguin/Set Costume");
            Run("wait 1");
            Assert.Same(penguin, CostumeManager.CurrentCostume);
            Run("tap Penguin/+Speed");
            // One +Speed upgrade sets the penguin's Speed to 0.5, compared to three decimals.
            Assert.Equal(0.5f, penguin.Speed, 3);
            Assert.Equal(750, Coins);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LevelPageLocksAndUnlocksWorldsAndLevels()
        {
            OpenConsole();
            AbstractWorld harbour = WorldDatabase.GetWorld(2);
            Run("tap Level");
            // Locked entries are drawn red and unlocked ones green; yellow text marks the selected
            // entry, as the Lagoon2 checks below show.
            Assert.Contains("[Harbour] (red)", Gui);
            Run("tap Harbour");
            Run("tap Unlock World");
            Assert.True(harbour.IsUnlocked);
            Assert.Contains("[Harbour] (green, yellow text)", Gui);
            Run("tap Lock World");
            Assert.False(harbour.IsUnlocked);

            Run("tap Lagoon");
            Run("tap Lagoon2");
            Run("tap Unlock Level");
            Assert.Contains("[Lagoon2] (green, yellow text)", Gui);
            Run("tap Lock Level");
            Assert.Contains("[Lagoon2] (red, yellow text)", Gui);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LevelPageFinishesTheRunningTricksetAndShowWithTheAudienceTyped()
        {
            OpenConsole();
            // Backslash toggles the console, closing it here so the menu can be tapped; after the
            // show has loaded it opens the console again.
            Run("key Backslash");
            Run("tap Start");
            Run("tap Lagoon");
            Run("tap Lagoon1Item");
            Run("wait 1");
            Run("key Backslash");
            Run("tap Level");
            // Marks the running trickset finished without the player performing it.
            Run("tap Finish Current Trickset");
            Assert.True(LevelManager.CurrentLevelController.CurrentTricksetFinished);
            // The tutorial's trickset goes on once its own swipe succeeded.
            Run("swipe 960 280 1500 280");
            Run("wait 4");
            // After the swipe and four seconds the level has moved on to the trickset at index 1.
            Assert.Equal(1, LevelManager.CurrentLevelController.CurrentTricksetIndex);
            // The typed 90 is the satisfaction Finish Level gives the audience, read back from
            // Audience.Instance.
            Run("type 90");
            Run("tap Finish Level");
            Assert.Equal(90, Audience.Instance.Satisfaction);
            Assert.StartsWith("[screen] LevelComplete: Show complete", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void MissionPageReportsTheQuestProgress()
        {
            OpenConsole();
            Run("tap Mission");
            Run("tap Start new Mission");
            Assert.Contains("Mission: WinThreeShows  Current State: InProgress", Gui);
            Assert.Contains("Progress: 0/3 (0%)", Gui);
            Run("tap Increase Progress (+1)");
            Assert.Equal(1, QuestManager.CurrentQuest.Progress);
            // One of three is 33.33…%, so only the start of the percentage is matched.
            Assert.Contains("Progress: 1/3 (33.3", Gui);
            // The first goal pays 50 coins at progress 1 and has not been collected yet.
            Assert.Contains("Reward at: 1  Coins  50x  Coins  [collected: False]", Gui);
            Assert.Empty(Errors);
        }

        [Fact]
        public void MultiplayerPageSetsTheSideTheUsernameAndTheGhost()
        {
            OpenConsole();
            Run("tap Multiplayer");
            // Left is the selected side when the page first opens.
            Assert.Contains("Current Player Side:  [Left] (green, yellow text)  [Right]", Gui);
            Run("tap Right");
            Assert.Equal(Side.Right, Utilities.CurrentPlayerSide);
            // Picks the False button within the Ghost enabled row.
            Run("tap Ghost enabled/False");
            Assert.False(Utilities.GhostEnabled);
            Assert.Contains("Ghost enabled:  [True]  [False] (green, yellow text)", Gui);

            // Apply is on only while the name typed differs from the one kept.
            Assert.Contains("[Apply] (disabled)", Gui);
            Run("type Flipper");
            Run("tap Apply");
            Assert.Equal("Flipper", Utilities.Username);
            // Once the stored name equals the typed one, Apply is disabled again.
            Assert.Contains("Username:  {Flipper}  [Generate]  [Apply] (disabled)", Gui);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LogPageListsTheLogAndCopyPutsTheChosenLineOnTheClipboard()
        {
            OpenConsole();
            Debug.LogWarning("Low tide");
            // One frame lets the Log page list the new warning, which is drawn in yellow text.
            Engine.Run(1);
            // Passing Gui as the failure message prints the whole GUI if the line is missing.
            Assert.True(Gui.Contains("[Low tide] (yellow text)"), Gui);

            // Copy with nothing chosen copies nothing.
            Run("tap Copy");
            Assert.Null(HostGUI.Clipboard);
            Run("tap Low tide");
            Run("tap Copy");
            // The clipboard text begins with the chosen line's message and a blank line; the
            // screens' description also reports the copy under [clipboard].
            Assert.StartsWith("Low tide\n\n", HostGUI.Clipboard);
            Assert.Contains("[clipboard] Low tide (and ", Screens.Describe());

            Run("tap Clear Log");
            // Clear Log empties the list, so the warning's entry is no longer drawn.
            Assert.DoesNotContain("[Low tide]", Gui);
            Assert.Empty(Errors);
        }
    }
}
