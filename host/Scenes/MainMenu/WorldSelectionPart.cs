/*
 * Builds the two selection screens of the main menu under the given UI root, the world menu first
 * and then the level menu. Each menu gets a title label, Back, Shop, AddCoins and Achievements
 * buttons, handed to it under the keys the chained Set calls name, and a scrolled grid from
 * ShopPart.ScrolledGrid. Only the level grid receives an item mapping, and RegularLevelItemPrefab
 * assembles that mapping's tile in code anew on every Build call.
 */
using System.Collections.Generic;
using CYVATRA.Level;
using CYVATRA.Level.UI;
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The world selection ("WorldSelection": a scrolled grid of the worlds' items) and the level
    /// selection ("LevelSelect": a scrolled grid of the current world's levels, one
    /// RegularLevelItem each), with their navigation buttons.
    /// </summary>
    public static class WorldSelectionPart
    {
        public static void Build(Transform ui)
        {
            UIWorldSelectionMenu worlds = Widgets.Menu<UIWorldSelectionMenu>("WorldSelection", ui);
            Widgets.Label("Title", worlds.transform, "WorldSelection.Title");
            // Achievements is the only button created without a third argument, so unlike the
            // other three it gets no text key.
            worlds.Set("backButton", Widgets.Button("Back", worlds.transform, "Back"))
                .Set("shopButton", Widgets.Button("Shop", worlds.transform, "Shop"))
                .Set("addCoinsButton", Widgets.Button("AddCoins", worlds.transform, "AddCoins"))
                .Set("achievementsButton", Widgets.Button("Achievements", worlds.transform));
            ShopPart.ScrolledGrid<UIWorldSelectionGrid>("Worlds", worlds.transform);

            UILevelSelectMenu levels = Widgets.Menu<UILevelSelectMenu>("LevelSelect", ui);
            Widgets.Label("Title", levels.transform, "LevelSelect.Title");
            levels.Set("backButton", Widgets.Button("Back", levels.transform, "Back"))
                .Set("shopButton", Widgets.Button("Shop", levels.transform, "Shop"))
                .Set("addCoinsButton", Widgets.Button("AddCoins", levels.transform, "AddCoins"))
                .Set("achievementsButton", Widgets.Button("Achievements", levels.transform));
            // The mapping list holds a single entry, pairing the RegularLevelData type with the
            // tile built by RegularLevelItemPrefab; the world grid gets no such setting.
            ShopPart.ScrolledGrid<UILevelSelectionGrid>("Levels", levels.transform)
                .Set("itemMapping", new List<UILevelSelectionGrid.LevelItemMapping>
                {
                    new UILevelSelectionGrid.LevelItemMapping
                    {
                        levelType = new TypeReferences.ClassTypeReference(typeof(RegularLevelData)),
                        itemPrefab = RegularLevelItemPrefab()
                    }
                });
        }

        /// <summary>The level tile: three stars, title, art, recommended stats, early-unlock badge.</summary>
        private static GameObject RegularLevelItemPrefab()
        {
            // The whole tile is built inside the Engine.Assets() scope, which is disposed as the
            // method returns, after the finished game object has been taken.
            using (Engine.Assets())
            {
                RegularLevelItem item = SceneSetup.Create<RegularLevelItem>("RegularLevelItem");
                Transform t = item.transform;
                item.gameObject.AddComponent<BoxCollider>();
                var stars = new UISprite[3];
                // Creates children named Star1, Star2 and Star3 under the tile in array order, so
                // stars[0] is Star1.
                for (int i = 0; i < stars.Length; i++) stars[i] = SceneSetup.Create<UISprite>("Star" + (i + 1), t);
                // A plain object without components groups the recommended speed and airtime
                // texts; SetParent with false keeps its local transform values as they are instead
                // of preserving a world position.
                GameObject recommended = new GameObject("Recommended");
                recommended.transform.SetParent(t, false);
                item.Set("stars", stars)
                    .Set("backgroundSprite", SceneSetup.Create<UISprite>("Background", t))
                    .Set("title", Widgets.Text("Title", t))
                    .Set("uniqueProp", SceneSetup.Create<UISprite>("UniqueProp", t))
                    .Set("veediButton", SceneSetup.Create<VeediCYVATRA>("Veedi", t))
                    .Set("earlyUnlockContainer", Widgets.Label("EarlyUnlock", t, "LevelSelect.EarlyUnlock").gameObject)
                    .Set("recommendedStatsContainer", recommended)
                    .Set("recommendedSpeedLabel", Widgets.Text("RecommendedSpeed", recommended.transform))
                    .Set("recommendedAirtimeLabel", Widgets.Text("RecommendedAirtime", recommended.transform));
                return item.gameObject;
            }
        }
    }
}
