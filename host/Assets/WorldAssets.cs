using System.Collections.Generic;
using CYVATRA.Level;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.World;
using CYVATRA.World;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Localization;
using Host.Scenes;
using Host.Scenes.MainMenu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The worlds and their levels (WorldDatabase, LevelDatabase). The Lagoon (levels 1-3, the
    /// first owned) is open from the start; the Harbour (levels 4-5) opens once level 3 has a
    /// star, the Ice Bay (levels 6-7) once level 5 has one; the rate-us entry comes last. Each
    /// world's item in the world selection is a prefab of its own name.
    /// </summary>
    public static class WorldAssets
    {
        public static void Register()
        {
            var levels = new List<AbstractLevelData>();
            LevelWorld lagoon = World("Lagoon", 1, UnlockType.InitiallyOwned, null, levels, 1, 3);
            LevelWorld harbour = World("Harbour", 2, UnlockType.Coins, Level(levels, 3), levels, 4, 5);
            LevelWorld iceBay = World("IceBay", 3, UnlockType.Coins, Level(levels, 5), levels, 6, 7);
            RateUsWorld rateUs = Asset<RateUsWorld>("RateUs", UnlockType.InitiallyOwned)
                .Set("worldId", 99)
                .Set("uiPrefab", ItemPrefab<WorldItem>("RateUs").gameObject)
                .Set("rateUrl", "https://play.google.com/store/apps/details?id=com.example.show");

            FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<WorldDatabase>()
                .Set("assets", new List<AbstractWorld> { lagoon, harbour, iceBay, MultiplayerAssets.World(), rateUs }));
            FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<LevelDatabase>().Set("assets", levels));
        }

        /// <summary>A level world holding the levels with the ids first..last (the first one owned in an owned world).</summary>
        private static LevelWorld World(string name, int id, UnlockType unlock, RegularLevelData requirement, List<AbstractLevelData> all, int first, int last)
        {
            var levels = new List<AbstractLevelData>();
            for (int levelId = first; levelId <= last; levelId++)
            {
                RegularLevelData level = Asset<RegularLevelData>(name + (levelId - first + 1), levelId == first && unlock == UnlockType.InitiallyOwned ? UnlockType.InitiallyOwned : UnlockType.Custom)
                    .Set("levelId", levelId)
                    .Set("orderedTricksets", LevelAssets.Tricksets(levelId))
                    .Set("uniquePropSprite", new SerializedSprite { spriteName = "prop_" + name })
                    .Set("backgroundSprite", new SerializedSprite { spriteName = "bg_" + name });
                levels.Add(level);
                all.Add(level);
            }
            return Asset<LevelWorld>(name, unlock)
                .Set("worldId", id)
                .Set("uiPrefab", ItemPrefab<WorldItem>(name).gameObject)
                .Set("levelDataList", levels)
                .Set("arenas", LevelAssets.Arenas(name))
                .Set("unlockRequirement", requirement)
                .Set("unlockWorldLoca", new LocalizationSelector("WorldSelection.Unlock.World" + id));
        }

        private static RegularLevelData Level(List<AbstractLevelData> levels, int id)
        {
            return (RegularLevelData)levels.Find(l => l.LevelId == id);
        }

        private static T Asset<T>(string name, UnlockType unlock) where T : AbstractUnlockable
        {
            T asset = ScriptableObject.CreateInstance<T>().Set("id", name).Set("unlockType", unlock).Set("isVisible", true);
            asset.name = name;
            return asset;
        }

        /// <summary>The world's tile: its title and a lock shown while it is locked.</summary>
        internal static T ItemPrefab<T>(string name) where T : WorldItem
        {
            using (Engine.Assets())
            {
                T item = SceneSetup.Create<T>(name);
                item.gameObject.AddComponent<UISprite>();
                item.gameObject.AddComponent<BoxCollider>();
                item.Set("title", Widgets.Text("Title", item.transform))
                    .Set("lockIcon", Widgets.Label("Lock", item.transform, "WorldSelection.Locked").gameObject);
                return item;
            }
        }
    }
}
