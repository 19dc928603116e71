/*
 * Adds a greeting object under the main menu with two labels. The welcome label is the default
 * object. The Christmas label belongs to a single season entry, which requires the Christmas
 * season event to be on and names the Lagoon world as its world requirement.
 */
using System.Collections.Generic;
using CYVATRA.GameLogic;
using CYVATRA.World;
using elbeRo.Database;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The main menu's greeting (SeasonEventGameObjectChanger): a Christmas greeting while the
    /// Christmas season is on, the usual one otherwise.
    /// </summary>
    public static class SeasonPart
    {
        public static void Build(Transform ui)
        {
            // The menu is found by MainMenuPart.MenuName, so MainMenuPart.Build has to run first.
            // Otherwise Find returns null and SetParent leaves the greeting at the scene root.
            Transform menu = ui.Find(MainMenuPart.MenuName);
            GameObject greeting = new GameObject("Greeting");
            greeting.transform.SetParent(menu, false);
            AbstractWorld lagoon;
            // The Lagoon world is fetched by name from the runtime database and used as the
            // season's world requirement.
            RuntimeDatabaseManager.TryGetAsset("Lagoon", out lagoon);
            var christmas = new SeasonEventGameObjectChanger.SeasonTypeSettings()
                .Set("seasonEvent", SeasonEvent.Christmas2016).Set("requireSeason", true).Set("worldRequirement", lagoon)
                .Set("gameObjects", new List<GameObject> { Widgets.Label("Christmas", greeting.transform, "MainMenu.Christmas").gameObject });
            greeting.AddComponent<SeasonEventGameObjectChanger>()
                .Set("defaultObjects", new List<GameObject> { Widgets.Label("Welcome", greeting.transform, "MainMenu.Welcome").gameObject })
                .Set("seasons", new List<SeasonEventGameObjectChanger.SeasonTypeSettings> { christmas });
        }
    }
}
