using System.Collections.Generic;
using CYVATRA.CoinMode;
using CYVATRA.CoinMode.UI;
using CYVATRA.Level;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Show;
using CYVATRA.World;
using elbeRo.Database;
using elbeRo.Localization;
using Host.Scenes;
using Host.Scenes.MainMenu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The coin mode: its world ("CoinMode" in the world selection, open once the Lagoon's second
    /// level is) with two coin levels played in turn, each with the tricksets of the Lagoon's first
    /// level; they play the regular show. The world's tile shows the video prompt or the cooldown
    /// (UICoinModeTimer).
    /// </summary>
    public static class CoinModeAssets
    {
        public static void Register()
        {
            AbstractGenericObjectDatabase<AbstractWorld> worlds;
            AbstractGenericObjectDatabase<ShowSettings> shows;
            RuntimeDatabaseManager.TryGetDatabase(out worlds);
            RuntimeDatabaseManager.TryGetDatabase(out shows);
            List<ShowSettings> showList = ShopAssets.Field<List<ShowSettings>>(shows, "assets");
            ShowSettings show = ScriptableObject.CreateInstance<ShowSettings>().Set("id", "CoinShow")
                .Set("stateMachine", showList.Find(s => s.name == "RegularShow").StateMachine)
                .Set("levelType", new TypeReferences.ClassTypeReference(typeof(CoinModeLevelData)));
            showList.Add(show);

            var levels = new List<CoinModeLevelData>();
            for (int i = 1; i <= 2; i++)
            {
                CoinModeLevelData level = ScriptableObject.CreateInstance<CoinModeLevelData>().Set("id", "Coins" + i)
                    .Set("levelId", 100 + i).Set("isVisible", true);
                level.orderedTricksets = LevelAssets.Tricksets(1);
                level.name = "Coins" + i;
                levels.Add(level);
            }
            AbstractLevelData lagoon2;
            RuntimeDatabaseManager.TryGetAsset("Lagoon2", out lagoon2);
            CoinModeWorld world = ScriptableObject.CreateInstance<CoinModeWorld>().Set("id", "CoinMode")
                .Set("unlockType", UnlockType.Custom).Set("isVisible", true)
                .Set("worldId", 60)
                .Set("uiPrefab", ItemPrefab())
                .Set("levelDataList", levels)
                .Set("unlockRequirement", (RegularLevelData)lagoon2)
                .Set("unlockWorldLoca", new LocalizationSelector("WorldSelection.Unlock.CoinMode"));
            world.name = "CoinMode";
            ShopAssets.Field<List<AbstractWorld>>(worlds, "assets").Add(world);
            // The manager's lookup is made again on the next lookup (a test may swap the databases).
            Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager").Set("cachedDatabaseDictionary", null);
        }

        /// <summary>The world's tile: title, lock, and the timer's video prompt, countdown or nothing.</summary>
        private static GameObject ItemPrefab()
        {
            using (Engine.Assets())
            {
                CoinWorldItem item = WorldAssets.ItemPrefab<CoinWorldItem>("CoinMode");
                Transform t = item.transform;
                UICoinModeTimer timer = SceneSetup.Create<UICoinModeTimer>("Timer", t);
                GameObject countdown = new GameObject("Countdown"), empty = new GameObject("Empty");
                countdown.transform.SetParent(timer.transform, false);
                empty.transform.SetParent(timer.transform, false);
                timer.Set("videoContainer", Widgets.Label("Video", timer.transform, "CoinMode.Video").gameObject)
                    .Set("timerContainer", countdown)
                    .Set("emptyContainer", empty)
                    .Set("timerLabel", Widgets.Text("Time", countdown.transform));
                return item.gameObject;
            }
        }
    }
}
