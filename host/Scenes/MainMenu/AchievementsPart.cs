using System.Collections.Generic;
using CYVATRA.Social;
using CYVATRA.UI.Menu;
using elbeRo.Platform.Social;
using elbeRo.Platform.Social.Achievements;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The achievements: their manager (CYVATRAAchievementsManager, with the game's achievements
    /// AchievementChecker reports on) and the checker; the pop-up sliding in for a completed one
    /// (UIAchievementsOverlay); and the list ("Achievements", UIAchievementsGrid), one row each,
    /// locked rows greyed out. Nothing in the game opens the list: the main menu hides its button.
    /// </summary>
    public static class AchievementsPart
    {
        public static readonly string[] Ids = { "ShoppingTime", "Amazing", "StarMaster", "Coins100000", "ComboMaster", "HugeJump" };

        public static void Build(Transform ui)
        {
            var achievements = new List<SerializedAchievement>();
            foreach (string id in Ids)
            {
                var achievement = ScriptableObject.CreateInstance<SerializedAchievement>().Set("id", id)
                    .Set("title", "Achievement." + id).Set("description", "Achievement." + id + ".Text").Set("gameServicesId", "CgkI_" + id);
                achievement.name = id;
                achievements.Add(achievement);
            }
            SceneSetup.Create<CYVATRAAchievementsManager>("AchievementsManager")
                .Set("achievements", achievements.ToArray())
                .Set("gameServicesSettings", new GameServicesSettings())
                .Set("leaderBoards", new List<Leaderboard>());
            SceneSetup.Create<AchievementChecker>("AchievementChecker");

            UIAchievementsOverlay overlay = SceneSetup.Create<UIAchievementsOverlay>("AchievementPopup", ui);
            overlay.gameObject.AddComponent<UIPanel>();
            overlay.Set("label", Widgets.Text("Title", overlay.transform))
                .Set("image", SceneSetup.Create<UISprite>("Badge", overlay.transform))
                .Set("displayTime", 2f)
                .Set("sound", new AudioClip { name = "achievement" })
                .Set("offset", new Vector3(0f, 100f, 0f))
                .Set("gameServicesImage", SceneSetup.Create<UISprite>("GameServices", overlay.transform).gameObject);

            UIMDSMenu list = Widgets.Menu<UIMDSMenu>("Achievements", ui);
            Widgets.Label("Title", list.transform, "MainMenu.Achievements");
            ShopPart.ScrolledGrid<UIAchievementsGrid>("AchievementsGrid", list.transform).gridItemPrefab = Row();
        }

        /// <summary>An achievement's row: its title (greyed out while locked) and text; dragging it moves the list.</summary>
        private static GameObject Row()
        {
            using (Engine.Assets())
            {
                UIAchievementsItem row = SceneSetup.Create<UIAchievementsItem>("Row");
                row.gameObject.AddComponent<UIDragObject>();
                UILabel title = Widgets.Text("Title", row.transform);
                title.gameObject.AddComponent<UISaturation>();
                return row.Set("title", title).Set("description", Widgets.Text("Text", row.transform)).gameObject;
            }
        }
    }
}
