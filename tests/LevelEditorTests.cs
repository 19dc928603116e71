/*
 * Drives the level editor end to end through text commands (tap, move, swipe, wait, type, ad) and
 * checks menus, screen text, placed tricks, save files, coins and the level server store. Each
 * test starts with statics reset as a new process has them, a known device id and no server
 * folder, and most then open the editor's listings as a player who has won a star. Helpers read
 * state back: Shown describes the screens, Menu names the current menu, Placed lists the trick
 * items under a trickset, and Count reads a palette counter. RestartApp resets the host and
 * statics, while the level files it leaves behind are loaded again by the tests that follow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CYVATRA;
using CYVATRA.Level;
using CYVATRA.LevelEditor;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.LevelEditor.UI.DragDrop;
using CYVATRA.Show;
using CYVATRA.World;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Scenes;
using LevelServer;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LevelEditorTests : GameTest
    {
        /// <summary>
        /// Me is the device id each test starts with, and saved levels record it as their creator.
        /// </summary>
        private const string Me = "0123456789abcdef";
        private const string Ball = "Ball";

        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor is the per-test reset;
        /// clearing CYVATRA_LEVEL_SERVER undoes the folder a sharing test sets.
        /// </summary>
        public LevelEditorTests(Xunit.Abstractions.ITestOutputHelper o)
        {
            // Out is static so that the static Run helper can echo each command and the screens
            // after it.
            Out = o;
            ForgetStatics();
            // Available is set back to true because one test turns the store off.
            LevelStore.Available = true;
            SystemInfo.deviceUniqueIdentifier = Me;
            Environment.SetEnvironmentVariable("CYVATRA_LEVEL_SERVER", null);
        }

        /// <summary>The game's statics, as a new process of the app has them.</summary>
        private static void ForgetStatics()
        {
            // New caches drop level lists and load times left by earlier tests, so the listings
            // are fetched again.
            Utilities.LevelCache = new Cache<LevelType, SaveData[]>();
            Utilities.TimeCache = new Cache<LevelType, DateTime>();
            Utilities.tutorialStep = Utilities.LevelEditorTutorialStep.Placement;
            Utilities.IsTestMode = false;
            // The drop callbacks are static delegates, so handlers attached in an earlier editor
            // scene are cleared here.
            TrickUIItem.onDropSuccess = null;
            TrickUIItem.onDropFail = null;
        }

        private static void RestartApp()
        {
            // ForgetStatics runs after Restart, so the caches and tutorial step end up as a new
            // process would have them.
            Restart();
            ForgetStatics();
        }

        private static string Shown
        {
            get { return Screens.Describe(); }
        }

        private static string Menu
        {
            get { return MenuManager.Instance.CurrentMenu.name; }
        }

        public static Xunit.Abstractions.ITestOutputHelper Out;

        private static void Run(params string[] lines)
        {
            // Each command runs and is then logged, when output is attached, with the screens it
            // left; the assert carries the command text, so a failing step names itself and stops
            // the rest, because Assert.True throws.
            foreach (string line in lines) { bool ok = Commands.Run(line); if (Out != null) Out.WriteLine("> " + line + "\n" + Screens.Describe()); Assert.True(ok, line); }
        }

        /// <summary>A player who has won a star in the first level opens the editor's listings.</summary>
        private static void OpenListings()
        {
            SceneSetup.Start();
            ((RegularLevelData)((LevelWorld)WorldDatabase.GetWorld(1)).LevelDataList[0]).WonStars = 1;
            // The waits let the scene loads started by Start and Level Editor finish before the
            // listings are checked.
            Run("tap Close", "tap Start", "wait 3", "tap Level Editor", "wait 2");
        }

        /// <summary>A ball for each trickset on the water line where the dolphin swims: the first at
        /// the tutorial's spot, out to the right, the next back on the way left, and so on.</summary>
        private static void PlaceFourBalls()
        {
            // Palette counters are kept per trickset, so each of the four tricksets can take a
            // ball of its own.
            Run("move Ball 594 0", "tap Trickset2Button", "move Ball 270 0", "tap Trickset3Button", "move Ball 594 0", "tap Trickset4Button", "move Ball 270 0");
        }

        /// <summary>Tests the level: the dolphin swims right, left, right and left through the balls.</summary>
        private static void TestPlay()
        {
            Run("tap TestLevel", "wait 2");
            // Even passes swipe right and odd passes swipe left, following the alternating ball
            // positions from PlaceFourBalls, and each pass gets three seconds to finish.
            for (int i = 0; i < 4; i++) Run(i % 2 == 0 ? "swipe 960 280 1500 280" : "swipe 1500 280 960 280", "wait 3");
        }

        /// <summary>The player's coins (as kept in the save: LocalPlayer's deposit).</summary>
        private static int Coins()
        {
            // GetDeposit is a private static method, so it is reached by reflection; if the name
            // or binding flags stop matching, GetMethod returns null and Invoke throws.
            return (int)typeof(LocalPlayer).GetMethod("GetDeposit", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { MoneyType.Coin });
        }

        private static string Count(int trickId)
        {
            // Ids used in these tests: 10 counts balls, 1 counts donuts and 3 counts bowling, each
            // as the label's text.
            return Settings.GetTrickItemByID(trickId).Original.Counter.GetComponentInChildren<UILabel>().text;
        }

        private static TrickWorldItem[] Placed(int trickset)
        {
            // Passing true includes inactive children, so a deleted trick that is only deactivated
            // still appears; the delete check filters on activeInHierarchy for that reason.
            return Arena.Instance.Tricksets[trickset].GetComponentsInChildren<TrickWorldItem>(true);
        }

        private static string[] LevelFiles()
        {
            // Levels are saved as *.cyvatra files directly in the persistent folder, and
            // Assert.Single on this list also proves that no second file was written.
            return Directory.GetFiles(Application.persistentDataPath, "*.cyvatra");
        }

        [Fact]
        public void CreatingALevelOpensTheEditorWhereTricksArePlacedMovedAndDeleted()
        {
            OpenListings();
            Assert.Equal("LevelEditorCreate", Menu);
            Assert.Contains("Create level", Shown);

            Run("tap CreateLevel", "wait 3");
            Assert.Equal("LevelEditor", SceneManager.GetActiveScene().name);
            Assert.Equal("LevelEditor", Menu);
            Assert.Contains("Drag the ball here", Shown);
            // A fresh trickset offers three balls.
            Assert.Equal("3", Count(10));

            // The tutorial takes the ball only on its spot; there it is placed and the tutorial ends.
            Run("move Ball 0 270");
            Assert.Empty(Placed(0));
            Run("move Ball 594 0");
            TrickWorldItem ball = Assert.Single(Placed(0));
            // Positions are rounded to one decimal so that float noise cannot fail the comparison;
            // 11, 30.2 is where the tutorial spot puts the ball.
            Assert.Equal(new Vector3(11f, 30.2f, 0f), Round(ball.transform.position));
            Assert.Equal("2", Count(10));
            Assert.True(Utilities.TutorialCompleted);
            Assert.DoesNotContain("Drag the ball here", Shown);
            // Its outline, drawn while it is selected, is white: a good spot.
            Material outline = ball.GetComponentInChildren<MeshRenderer>().materials[1];
            Assert.Equal(new Color(1f, 1f, 1f, 0f), outline.GetColor("_OutlineColor"));

            // Donuts go into the air, not into the water.
            Run("move Donuts -200 -300");
            // The drop below the water line is refused: still one placed trick, and the donut
            // count stays at 3.
            Assert.Single(Placed(0));
            Assert.Equal("3", Count(1));
            Run("move Donuts -200 270");
            Assert.Equal(2, Placed(0).Length);
            Assert.Equal("2", Count(1));

            // The placed ball is moved into the air, but not into the water or onto the donuts.
            Run("move Trickset1/Ball 300 200");
            Assert.Equal(new Vector3(5.6f, 33.7f, 0f), Round(ball.transform.position));
            Run("move Trickset1/Ball 300 -300", "move Trickset1/Ball -200 270");
            // Both refused moves leave the ball exactly where the accepted move put it.
            Assert.Equal(new Vector3(5.6f, 33.7f, 0f), Round(ball.transform.position));

            // Selected, it shows its delete button: the ball goes and the palette has it back.
            Run("tap Trickset1/Ball", "tap Delete");
            Assert.Equal("Donuts", Assert.Single(Placed(0), t => t.gameObject.activeInHierarchy).TrickData.name);
            Assert.Equal("3", Count(10));

            // Another trickset starts empty; the night show of the second world.
            Run("tap Trickset2Button");
            Assert.Equal("3", Count(1));
            Assert.Contains("Trick 2", Shown);
            Run("tap SelectWorld", "tap Night", "tap NextWorld");
            // Night followed by NextWorld selects world 2 as an event show and brings in the
            // harbour event arena.
            Assert.Equal(ShowType.EventShow, Arena.Instance.SelectedLevelType);
            Assert.Equal(2, Arena.Instance.SelectedWorld);
            Assert.NotNull(GameObject.Find("HarbourEventArena(Clone)"));
            Run("tap CloseWorlds");
            // Each scenario ends by requiring Errors to be empty, so a logged error fails it even
            // when every screen looked right.
            Assert.Empty(Errors);
        }

        private static Vector3 Round(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x, 1), (float)Math.Round(v.y, 1), (float)Math.Round(v.z, 1));
        }

        [Fact]
        public void CreationIsLimitedPerHour()
        {
            OpenListings();
            // Five creations, the earliest 40 minutes ago, all fall within the hour, so
            // CreateLevel is refused.
            PlayerPrefsManager.SetInt("LevelEditor.Create.AmountWithinTime", 5);
            PlayerPrefsManager.SetString("LevelEditor.Create.EarliestCreationTime", DateTime.Now.AddMinutes(-40).ToString("O"));
            Run("tap CreateLevel");
            Assert.Contains("You have created enough levels for this hour.", Shown);
            Run("tap OK");

            // An hour later it may, straight away while no rewarded video is to be had.
            PlayerPrefsManager.SetString("LevelEditor.Create.EarliestCreationTime", DateTime.Now.AddMinutes(-61).ToString("O"));
            PlayerPrefsManager.SetBool("LevelEditor.Create.FirstTime", false);
            Run("tap CreateLevel", "wait 3");
            Assert.Equal("LevelEditor", Menu);
        }

        [Fact]
        public void AfterTheFirstLevelCreatingTakesAWatchedVideoWhenOneIsReady()
        {
            OpenListings();
            // One level is created and left, an ad is reported ready, and switching tabs reloads
            // the listings, so Mine now asks for a video.
            Run("tap CreateLevel", "wait 3", "tap Back", "tap Leave", "wait 3", "ad available", "tap New", "wait 2", "tap Mine", "wait 2");
            Assert.Contains("Watch a video to create a level", Shown);
            // Tapping without a watched video leaves the player on LevelEditorCreate.
            Run("tap CreateLevel", "wait 1");
            Assert.Equal("LevelEditorCreate", Menu);
            Run("ad watched", "tap CreateLevel", "wait 3");
            Assert.Equal("LevelEditor", Menu);
            // Splitting on the event text gives one more part than there are matches, so 2 means
            // exactly two rewarded-video starts were logged.
            Assert.Equal(2, Log.ToString().Split("rewardedVideoStarted(location=Create New Level)").Length - 1);
        }

        [Fact]
        public void UnlockAllIsBoughtOnlyWhenTheStorePays()
        {
            OpenListings();
            Run("tap UnlockAll");
            Assert.DoesNotContain(Settings.Tricks, t => t.IsBought);
            // The first tap buys nothing; CompleteNextPurchase makes the next purchase of this
            // product succeed, which unlocks every trick and sets the background flag in the cloud
            // save.
            Prime31.GoogleIABStandIn.CompleteNextPurchase(Host.Assets.IAPAssets.EditorUnlockAll);
            Run("tap UnlockAll");
            Assert.All(Settings.Tricks, t => Assert.True(t.IsBought));
            // The merge function ORs the values it compares, with false as the default.
            Assert.True(CloudSave.GetBool("BackgroundBought1", (a, b) => a || b, false));
        }

        [Fact]
        public void ASavedLevelIsListedAfterARestartAndOpensWithItsTricks()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3");
            PlaceFourBalls();
            // Bowling goes into trickset 1 beside its ball, which gives the counts 2, 1, 1, 1
            // checked below.
            Run("tap Trickset1Button", "move Bowling 400 0");
            Run("tap Back");
            Assert.Contains("Leave the editor?", Shown);
            Run("tap ConfirmYes", "wait 3");

            // Written with BinaryFormatter into the persistent folder, and kept as the work in progress.
            string file = Assert.Single(LevelFiles());
            SaveData saved = SaveData.Load(file);
            Assert.Equal(new[] { 2, 1, 1, 1 }, saved.Tricksets.Select(t => t.Count));
            // Trickset entries are dictionaries of strings; the second item in the first trickset
            // is the bowling, stored under its id 3.
            Assert.Equal("3", saved.Tricksets[0][1]["Id"]);
            Assert.Equal(Me, saved.Creator);
            Assert.Equal(saved.Id, Utilities.CurrentEditorLevel.Id);
            Assert.Equal("LevelEditorCreate", Menu);
            Assert.Contains("Unshared 1", Shown);

            RestartApp();
            Run("tap Start", "wait 3", "tap Level Editor", "wait 2");
            // The listing shows the creation time, kept in Created as a DateTime binary value,
            // formatted to the minute.
            Assert.Contains("Unshared 1 | " + DateTime.FromBinary(saved.Created).ToString("yyyy-MM-dd HH:mm") + " | Edit", Shown);
            Run("tap Unshared 1", "wait 3");
            Assert.Equal("LevelEditor", Menu);
            Assert.Equal(new[] { "Ball", "Bowling" }, Placed(0).Select(t => t.TrickData.name));
            Assert.Equal(new Vector3(7.4f, 30f, 0f), Round(Placed(0)[1].transform.position));
            for (int i = 1; i < 4; i++) Assert.Equal("Ball", Assert.Single(Placed(i)).TrickData.name);
            // Counts return per trickset on reopening: one ball and one bowling are used out of
            // three each.
            Assert.Equal("2", Count(10));
            Assert.Equal("2", Count(3));
            Assert.Empty(Errors);
        }

        [Fact]
        public void ALevelSavedInAnotherLanguageOpensWithItsTricksInPlace()
        {
            // The culture is saved here and restored in finally, so a failing step cannot leave
            // German formatting behind for later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            OpenListings();
            Run("tap CreateLevel", "wait 3", "move Ball 594 0");
            try
            {
                // de-DE formats decimals with a comma; reopening under the original culture must
                // still put the ball at 11, 30.2, so the save may not depend on the current
                // culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Run("tap Back", "tap ConfirmYes", "wait 3");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Run("tap Unshared 1", "wait 3");
            Assert.Equal(new Vector3(11f, 30.2f, 0f), Round(Assert.Single(Placed(0)).transform.position));
            Assert.Empty(Errors);
        }

        [Fact]
        public void AReopenedLevelKeepsItsWorldAndShowType()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3", "move Ball 594 0", "tap SelectWorld", "tap Night", "tap NextWorld", "tap CloseWorlds", "tap Back", "tap ConfirmYes", "wait 3");

            RestartApp();
            Run("tap Start", "wait 3", "tap Level Editor", "wait 2", "tap Unshared 1", "wait 3", "tap SelectWorld");
            // The world picker shows the harbour world again after the restart.
            Assert.Contains("> | < | Harbour | Close", Shown);
            Assert.Equal(ShowType.EventShow, Arena.Instance.SelectedLevelType);
            Assert.NotNull(GameObject.Find("HarbourEventArena(Clone)"));

            // Saved again, the level keeps them.
            Run("tap CloseWorlds", "tap Back", "tap ConfirmYes", "wait 3");
            SaveData saved = SaveData.Load(Assert.Single(LevelFiles()));
            // World 2 with Regular 0 matches the event show chosen with Night.
            Assert.Equal(2, saved.Data["World"]);
            Assert.Equal(0, saved.Data["Regular"]);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TestPlayingPlaysEveryTricksetAndOffersPlayAgainEditAndShare()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3");

            // A trickset without a real trick is refused.
            Run("move Ball 594 0", "tap Trickset2Button", "move Weight -200 270", "tap TestLevel");
            Assert.Contains("At least 1 normal trick object (like a ball or donut) is required for Trick 2", Shown);
            Run("tap OK", "tap Trickset2/Weight", "tap Delete");
            Run("move Ball 270 0", "tap Trickset3Button", "move Ball 594 0", "tap Trickset4Button", "move Ball 270 0");
            // Coins are read before play so that the gain can be compared with the score.
            int coins = Coins();
            TestPlay();
            Assert.True(Utilities.IsTestMode);
            Assert.Equal("CustomLevelHUD", Menu);
            // AllTricksetsFinished on the custom level controller shows that all four swipe passes
            // completed.
            Assert.True(((CYVATRA.LevelEditor.Level.CustomLevelController)ShowRuntimeManager.CurrentShowRuntime.LevelController).AllTricksetsFinished);
            Assert.Contains("Play again | Edit | Share", Shown);
            var result = (CYVATRA.LevelEditor.Score.CustomLevelResult)LevelManager.CurrentLevelResult;
            Assert.True(result.NewStars > 0);
            Assert.True(result.Score >= 400);
            // The stars won are stored as this level's score under its id.
            Assert.Equal(result.NewStars, Utilities.GetScore(Utilities.CurrentEditorLevel.Id));
            // Test play pays the score in coins, one coin per point.
            Assert.Equal(coins + result.Score, Coins());

            // Back to the editor, the level as it was.
            Run("tap Edit", "wait 3");
            Assert.Equal("LevelEditor", SceneManager.GetActiveScene().name);
            Assert.Equal("LevelEditor", Menu);
            for (int i = 0; i < 4; i++) Assert.Single(Placed(i));
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheHintsAtEmptyTricksetsGoAwayAfterTheirFourSeconds()
        {
            OpenListings();
            // Only trickset 1 is filled, so test play shows finger hints at the empty tricksets,
            // Finger2 among them.
            Run("tap CreateLevel", "wait 3", "move Ball 594 0", "tap TestLevel");
            Assert.NotNull(GameObject.Find("Finger2"));

            Run("wait 5");
            // GameObject.Find skips inactive objects, so null means the hint was hidden or
            // destroyed once its four seconds had passed.
            Assert.Null(GameObject.Find("Finger2"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void ASharedLevelIsListedPlayedByOthersAndLiked()
        {
            // The server variable points at a folder under the persistent path, and the
            // constructor clears it again for the next test.
            Environment.SetEnvironmentVariable("CYVATRA_LEVEL_SERVER", Path.Combine(Application.persistentDataPath, "server"));
            OpenListings();
            Run("tap CreateLevel", "wait 3");
            PlaceFourBalls();
            TestPlay();
            Run("tap Share", "wait 3");

            // Shared: marked, with the server's id, listed first among the latest levels.
            SaveData mine = SaveData.Load(Assert.Single(LevelFiles()));
            Assert.True(mine.Submitted);
            // Find with an always-true filter and a limit of 10 returns every record here, so a
            // single record means only this level was shared.
            LevelRecord record = Assert.Single(LevelStore.Find(r => true, null, 10));
            // The local save keeps the server's ObjectId as AlternativeId, and the record keeps
            // the local Id under levelId.
            Assert.Equal(record.ObjectId, mine.AlternativeId);
            Assert.Equal(mine.Id, record.Fields["levelId"]);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal("LevelEditorNew", Menu);
            Assert.Contains("| " + mine.Id, Shown);

            // A friend's phone, with a save of its own: the level is among the top rated and found by its id.
            SystemInfo.deviceUniqueIdentifier = "friend";
            // A new device id and persistent path before the restart give a second player with an
            // empty save, while the server folder stays the absolute path set earlier.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Application.persistentDataPath, "friend"));
            RestartApp();
            Run("tap Start", "wait 3", "tap Level Editor", "wait 2", "tap TopRated", "wait 2");
            Assert.Equal("LevelEditorTopRated", Menu);
            Assert.Contains("0 | " + mine.Id, Shown);
            Run("tap Load", "tap LevelIdInput", "type 123", "tap LoadLevel", "wait 4");
            Assert.Contains("There is no level with this id.", Shown);
            // Ids that fail to load are remembered in prefs under LoadedLevelFailKeys.
            Assert.Contains("123", PlayerPrefsManager.GetObject<List<string>>("LevelEditor.Cache.LoadedLevelFailKeys"));
            // New leaves the failed load before the real id is typed and loaded.
            Run("tap OK", "tap New", "wait 2", "tap Load", "tap LevelIdInput", "type " + mine.Id, "tap LoadLevel", "wait 5");
            Assert.Equal("FreeShow", SceneManager.GetActiveScene().name);
            // Playing someone else's shared level is not test mode.
            Assert.False(Utilities.IsTestMode);
            for (int i = 0; i < 4; i++) Run(i % 2 == 0 ? "swipe 960 280 1500 280" : "swipe 1500 280 960 280", "wait 3");

            // Liked once: the server counts it, and the lists show it.
            Assert.Equal("CustomLevelComplete", Menu);
            Run("tap Like", "wait 3");
            // The like raises the server's likes counter to 1 and marks this level as rated in
            // prefs.
            Assert.Equal(1, LevelStore.Find(r => true, null, 10)[0].Counters["likes"]);
            Assert.True(PlayerPrefsManager.GetBool("LevelEditor.Rated." + mine.Id));
            Assert.Equal("LevelEditorNew", Menu);
            Assert.Contains("1 | " + mine.Id, Shown);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ASharedLevelIsSentToAFriendWithItsId()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3");
            PlaceFourBalls();
            TestPlay();
            Run("tap Share", "wait 3", "tap Mine", "wait 2");
            Assert.Contains("Play | Send to a friend", Shown);
            Run("tap SendToFriend", "wait 1");
            string id = SaveData.Load(Assert.Single(LevelFiles())).Id;
            // Sharing writes a share_*.txt file under Shared, one field per line, with the game
            // icon image in the same folder.
            Assert.Equal(new[] { "subject: My Dolphin Show", "title: My Dolphin Show", "text: Play my dolphin show! Load my level with the id " + id + ".", "image: " + Path.Combine(Application.persistentDataPath, "Shared", "Game_Icon.jpg") },
                File.ReadAllLines(Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Shared"), "share_*.txt"))));
            Assert.Empty(Errors);
        }

        [Fact]
        public void LikesPayTheCreatorAtFiveTwentyFiveAndFifty()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3");
            PlaceFourBalls();
            TestPlay();
            Run("tap Share", "wait 3");
            string id = Assert.Single(LevelStore.Find(r => true, null, 10)).ObjectId;
            // 27 likes pass the 5 and 25 thresholds but not 50.
            LevelStore.Increment(id, new Dictionary<string, int> { { "likes", 27 } });

            // More than half an hour later the player's own list is loaded again.
            Utilities.TimeCache.Set(LevelType.User, DateTime.Now.AddMinutes(-31));
            int coins = Coins();
            Run("tap Mine", "wait 2");
            // The dialog pairs each threshold with its reward, 50 with 5000, 5 with 1000 and 25
            // with 2500; at 27 likes, 5 and 25 are reached, so 1000 + 2500 = 3500 coins are paid.
            Assert.Contains("Next rewards | 50 | 5000 | 5 | 1000 | 25 | 2500 | OK | ", Shown);
            Assert.EndsWith(" | 27", Shown);
            Run("tap RewardOK", "wait 1");
            Assert.Equal(coins + 1000 + 2500, Coins());
            // Back behind the dialog, Mine lists the level and Create.
            Assert.Contains("| 27 | " + SaveData.Load(Assert.Single(LevelFiles())).Id + " | Play | Send to a friend | Create level", Shown);

            // The same likes pay nothing again.
            Utilities.TimeCache.Set(LevelType.User, DateTime.Now.AddMinutes(-31));
            Run("tap New", "wait 2", "tap Mine", "wait 2");
            // Still 3500 above the start, so thresholds already paid are remembered and not paid
            // again.
            Assert.Equal(coins + 3500, Coins());
            Assert.Empty(Errors);
        }

        [Fact]
        public void WithoutTheServerTheOwnLevelsAreStillListed()
        {
            OpenListings();
            Run("tap CreateLevel", "wait 3");
            PlaceFourBalls();
            TestPlay();
            Run("tap Share", "wait 3");

            // With the store unavailable after a restart, loading the lists fails and the message
            // appears.
            LevelStore.Available = false;
            RestartApp();
            Run("tap Start", "wait 3", "tap Level Editor", "wait 2");
            Assert.Contains("The levels could not be loaded. Please try again.", Shown);
            // The list behind the message was filled from this phone's files alone (the shared level is the server's to list).
            Assert.True(MenuManager.Instance.GetMenu("LevelEditorCreate").transform.Find("CreateLevel").gameObject.activeSelf);

            Assert.Empty(Errors);
        }
    }
}
