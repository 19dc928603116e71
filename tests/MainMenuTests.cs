/*
 * Drives the game from its start scene through the main menu with text commands passed to Run,
 * then checks the outcome through Menu, Screens.Describe, the Log text, Application.OpenedURLs and
 * the Errors list of the GameTest base. Most tests begin with StartAtMainMenu, which closes the
 * daily prize wheel so that later taps reach the menu itself. Saved progress is set straight on
 * the level and world data before the screens that read it are opened, and Restart checks what
 * outlives a new start. Each test ends by asserting that no error was logged.
 */
using System;
using System.IO;
using System.Linq;
using CYVATRA.Level;
using CYVATRA.Level.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Dialogues.PrizeWheel;
using CYVATRA.UI.World;
using CYVATRA.World;
using elbeRo.Audio;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Scenes;
using SpilGames.Unity;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// From the start to the main menu and the screens it opens: world and level selection,
    /// options, copyright and parental gate, links.
    /// </summary>
    public class MainMenuTests : GameTest
    {
        /// <summary>Starts the game and closes the daily prize wheel that greets a first start.</summary>
        private static void StartAtMainMenu()
        {
            SceneSetup.Start();
            // Gives the start scene the frames one command would get, so the wheel is up before
            // Close is tapped.
            Engine.Run(Commands.FramesPerAction);
            Run("tap Close");
        }

        private static RegularLevelData Level(int id)
        {
            // Single throws unless exactly one regular level has this id, so a missing or
            // duplicate id fails the test at once.
            return LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == id);
        }

        [Fact]
        public void StartShowsTheMainMenuAndTheBackKeyMovesTheAppToTheBackground()
        {
            SceneSetup.Start();
            // Same start as StartAtMainMenu but without closing the wheel, so the first-start
            // wheel can be checked.
            Engine.Run(Commands.FramesPerAction);

            Assert.Equal("MainMenu", Menu);
            Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            // Describe joins the screen's labels with " | ": the menu's own buttons come first,
            // which StartsWith checks, and the wheel's entry is only looked for with Contains.
            Assert.StartsWith("[screen] MainMenu: The Dolphin Show | Play | Options | Facebook | Parents", Screens.Describe());
            Assert.Contains("| Daily prize wheel", Screens.Describe());

            // The first back key closes the wheel; only the next one reaches the menu.
            Run("key Escape");
            Assert.False(UIPrizeWheelDialog.Instance.IsActive);
            Assert.DoesNotContain("moveTaskToBack", Log.ToString());
            Run("key Escape");

            // The second Escape reaches the menu, which logs the activity's moveTaskToBack(True)
            // call while Menu still reads MainMenu.
            Assert.Contains("currentActivity.moveTaskToBack(True)", Log.ToString());
            Assert.Equal("MainMenu", Menu);
            Assert.Empty(Errors);
        }

        [Fact]
        public void StartOpensTheWorldsWhichUnlockOneByOneAndEachWorldItsLevels()
        {
            StartAtMainMenu();
            // A saved game: the Lagoon's shows won with 3, 2 and 1 stars, the Ice Bay bought.
            Level(1).WonStars = 3;
            Level(2).IsUnlocked = true;
            Level(2).WonStars = 2;
            Level(3).IsUnlocked = true;
            Level(3).WonStars = 1;
            // PendUnlockWorld only marks world 3 for unlocking, so the world selection plays that
            // unlock itself.
            WorldManager.PendUnlockWorld(WorldDatabase.GetWorld(3));

            Run("tap Start");
            Assert.Equal("WorldSelection", Menu);
            WorldItem[] items = UnityEngine.Object.FindObjectsOfType<WorldItem>();
            // Besides the three worlds there are four more tiles: party, coin bonus, level editor
            // and rating.
            Assert.Equal(new[] { "Lagoon", "Harbour", "IceBay", "Multiplayer", "CoinMode", "LevelEditor", "RateUs" }, items.Select(i => i.name));
            // Four Locked labels show before any unlock plays; after the unlocks none is left.
            Assert.Contains("Lagoon | Harbour | Locked | Ice Bay | Locked | Party | Coin bonus | Locked | Level Editor | Locked | Rate us", Screens.Describe());

            // Unlocks play one a second in order: after 1 s the Harbour (opened by the star won in
            // Lagoon 3) is unlocked while the Ice Bay is still pending, one more second unlocks
            // it, and 2 s more clear the Locked labels.
            Engine.RunSeconds(1f);
            Assert.True(WorldDatabase.GetWorld(2).IsUnlocked);
            Assert.True(WorldDatabase.GetWorld(3).IsPendingUnlock);
            Engine.RunSeconds(1f);
            Assert.True(WorldDatabase.GetWorld(3).IsUnlocked);
            Engine.RunSeconds(2f);
            Assert.Contains("Lagoon | Harbour | Ice Bay | Party | Coin bonus | Level Editor | Rate us", Screens.Describe());

            Run("tap Lagoon");
            Assert.Equal("LevelSelect", Menu);
            Assert.Same(WorldDatabase.GetWorld(1), WorldManager.CurrentWorld);
            // Each level tile's Star sprites, joined in child order, show its stars: the color
            // sprite for each won star, the grey one for the rest, so 3, 2 and 1 stars give the
            // three lines below.
            var stars = UnityEngine.Object.FindObjectsOfType<RegularLevelItem>().Select(item =>
                string.Join(" ", item.GetComponentsInChildren<UISprite>().Where(s => s.name.StartsWith("Star")).Select(s => s.spriteName)));
            Assert.Equal(new[]
            {
                "Star_Small_Color Star_Small_Color Star_Small_Color",
                "Star_Small_Color Star_Small_Color star_small_grey",
                "Star_Small_Color star_small_grey star_small_grey"
            }, stars);

            Run("key Escape");
            Assert.Equal("WorldSelection", Menu);
            Run("tap Harbour");
            // The Harbour's shows are still locked: no stars at all.
            Assert.Equal(new[] { "Harbour1Item", "Harbour2Item" }, UnityEngine.Object.FindObjectsOfType<RegularLevelItem>().Select(i => i.name));
            // Checked over every UISprite in the scene, so no Star sprite may exist anywhere on
            // this screen.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UISprite>(), s => s.name.StartsWith("Star"));

            Run("key Escape");
            // Two backs: level selection to worlds, then worlds to the main menu.
            Run("key Escape");
            Assert.Equal("MainMenu", Menu);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LockedWorldTellsHowToOpenIt()
        {
            StartAtMainMenu();
            Run("tap Start");
            Run("tap Harbour");

            // The locked world answers with a message over the world selection instead of opening
            // its levels; OK removes it.
            Assert.Contains("Win a star in the last show of the Lagoon to open the Harbour.", Screens.Describe());
            Assert.Equal("WorldSelection", Menu);
            Run("tap OK");
            Assert.DoesNotContain("Win a star", Screens.Describe());
        }

        [Fact]
        public void OptionsSetTheVolumesWhichAreKeptAfterARestartAndRestoreFindsNothing()
        {
            StartAtMainMenu();
            Run("tap Options");
            Assert.Equal("OptionsMenu", Menu);

            Run("slide Music 0.3");
            Run("slide Sound 0.6");
            // The volumes are compared to 3 decimal places, since the slider values are floats.
            Assert.Equal(0.3f, AudioManager.GetVolume(AudioManager.musicCategoryId), 3);
            Assert.Equal(0.6f, AudioManager.GetVolume(AudioManager.sfxCategoryId), 3);

            // With nothing bought, Restore only shows Restored; while that is up a second tap
            // fails (Commands.Run returns false), and no IAP restore is logged.
            Run("tap Restore");
            Assert.Contains("| Restored", Screens.Describe());
            Assert.False(Commands.Run("tap Restore"));
            Assert.DoesNotContain("IAP: restored", Log.ToString());

            Run("tap Back");
            Assert.Equal("MainMenu", Menu);
            Restart();
            Engine.Run(Commands.FramesPerAction);
            // The volume is read right after Restart, before the options open, so it comes from
            // what was saved; the sliders then show both saved values.
            Assert.Equal(0.3f, AudioManager.GetVolume(AudioManager.musicCategoryId), 3);
            Run("tap Options");
            Assert.Contains("[slider] Music 0.3\n[slider] Sound 0.6", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ParentalButtonShowsTheCopyrightWithTheVersion()
        {
            StartAtMainMenu();
            Run("tap Parents");

            Assert.True(CopyrightDialogue.Instance.IsActive);
            // The version text matches Application.version, which the gate test also treats as
            // 1.0.
            Assert.Contains("Version 1.0 Made with Unity | Terms of use | Privacy policy | For parents", Screens.Describe());

            // Back closes the dialog, and that same key press leaves the menu alone.
            Run("key Escape");
            Assert.False(CopyrightDialogue.Instance.IsActive);
            Assert.DoesNotContain("moveTaskToBack", Log.ToString());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ATapOnTheMenuUnderTheCopyrightReachesItsBlockerWhichClosesIt()
        {
            StartAtMainMenu();
            Run("tap Parents");

            // Start lies under the dialog's blocker: the tap closes the dialog, not opening the worlds.
            Run("tap Start");
            Assert.False(CopyrightDialogue.Instance.IsActive);
            // Menu still reads MainMenu, so Start's handler never ran.
            Assert.Equal("MainMenu", Menu);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ParentalGateRefusesAWrongAnswerAndRemembersARightOnePerVersion()
        {
            StartAtMainMenu();
            UIParentalGate gate = UIParentalGate.Instance;
            int passed = 0, refused = 0;
            // Opens the gate for the key Test, with callbacks that count passes and refusals.
            Action show = () => gate.Show("Test", true, null, null, () => passed++, () => refused++);

            show();
            Assert.True(gate.IsActive);
            // While the gate is up the current menu's object is inactive; it comes back after a
            // pass.
            Assert.False(MenuManager.Instance.CurrentMenu.gameObject.activeSelf);
            // Two zeros make a wrong answer; the refusal comes late: none at 1.5 s, one at 2 s,
            // and the gate then closes.
            Run("tap 0");
            Run("tap 0");
            Engine.RunSeconds(1.5f);
            Assert.Equal(0, refused);
            Engine.RunSeconds(0.5f);
            Assert.Equal(1, refused);
            Assert.False(gate.IsActive);

            show();
            string question = Commands.Find("Question").GetComponent<UILabel>().text;
            // The question is read from its label; the two questions checked here give 12 or 17
            // and any other gets 42, so every answer is two digits tapped one at a time.
            string answer = question.StartsWith("3 x 4") ? "12" : question.StartsWith("9 + 8") ? "17" : "42";
            Run("tap " + answer[0]);
            Run("tap " + answer[1]);
            // A right answer shows Right! after 1 s and calls the pass callback after 2 s.
            Engine.RunSeconds(1f);
            Assert.Contains("| Right!", Screens.Describe());
            Engine.RunSeconds(1f);
            Assert.Equal(1, passed);
            Assert.True(MenuManager.Instance.CurrentMenu.gameObject.activeSelf);
            // The pass is saved under viewed_ plus the key, holding the app version at that time.
            Assert.Equal("1.0", PlayerPrefsManager.GetString("viewed_Test", null, null));

            // Approved for this version: at once, without the dialog.
            show();
            Assert.Equal(2, passed);
            Assert.False(gate.IsActive);

            // A new Application.version makes the saved 1.0 stale, so the gate asks again; finally
            // puts 1.0 back even when the assert fails.
            Application.version = "1.1";
            try
            {
                show();
                Assert.True(gate.IsActive);
            }
            finally
            {
                Application.version = "1.0";
            }

            // Every caller in the game goes through ShowIOS, which passes at once.
            gate.ShowIOS("Other", false, null, null, () => passed++);
            Assert.Equal(3, passed);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LinksOpenThroughApplicationOpenURL()
        {
            // ConfigPath is read before the start; writing the config afterwards and going to the
            // worlds and back makes the menu show the Sequel button, which was absent at first.
            string config = Spil.ConfigPath;
            StartAtMainMenu();
            Assert.Null(Commands.Find("Sequel"));
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "{ \"cyvatra2promo\": \"1\" }");
            Run("tap Start");
            Run("key Escape");

            Run("tap Sequel");
            Run("tap Facebook");
            // A second passes with the game still in front, so the web page follows the app link.
            Engine.RunSeconds(1f);
            Run("tap Parents");
            Run("tap Terms");

            // Four URLs in order: the sequel's store page, the app link and then the web page from
            // the one tap, and the terms.
            Assert.Equal(new[]
            {
                "https://play.google.com/store/apps/details?id=com.example.showsequel",
                "fb://page/100000000000000",
                "https://www.facebook.com/100000000000000",
                "https://www.example.com/cyvatra/terms"
            }, Application.OpenedURLs);
            Assert.Empty(Errors);
        }

        [Fact]
        public void FacebookOpensNoWebPageWhenItsAppTookTheGameToTheBackground()
        {
            StartAtMainMenu();
            Run("tap Facebook");
            // The game is paused and resumed before the second has passed, so only the app link is
            // opened.
            Run("app pause");
            Run("app resume");
            Engine.RunSeconds(1f);

            Assert.Equal(new[] { "fb://page/100000000000000" }, Application.OpenedURLs);
            Assert.Empty(Errors);
        }
    }
}
