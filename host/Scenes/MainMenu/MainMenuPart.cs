/*
 * Builds the main menu under ui: a title, a grid of seven buttons, and a news button with its
 * image and title. It then adds a one-time handler to SceneManager.sceneLoaded that activates this
 * menu by name through MenuManager. The menu is therefore shown only once the scene has finished
 * loading.
 */
using System;
using CYVATRA.UI.Menu;
using elbeRo.UI.Window;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The main menu ("MainMenu"): title, its buttons in a grid, the news button. Once the scene
    /// has loaded, the main menu is activated, as the scene's state machine does on entering it.
    /// </summary>
    public static class MainMenuPart
    {
        /// <summary>
        /// Other parts look the menu up under ui by this name, as SeasonPart does.
        /// </summary>
        public const string MenuName = "MainMenu";

        public static void Build(Transform ui)
        {
            UIMainMenu menu = Widgets.Menu<UIMainMenu>(MenuName, ui);
            Transform t = menu.transform;
            Widgets.Label("Title", t, "MainMenu.Title");

            UIGrid buttons = SceneSetup.Create<UIGrid>("Buttons", t);
            Transform b = buttons.transform;
            menu.Set("buttonContainer", buttons)
                .Set("startButton", Widgets.Button("Start", b, "MainMenu.Start"))
                .Set("optionsButton", Widgets.Button("Options", b, "MainMenu.Options"))
                .Set("achievementsButton", Widgets.Button("Achievements", b, "MainMenu.Achievements"))
                .Set("facebookButton", Widgets.Button("Facebook", b, "MainMenu.Facebook"))
                .Set("parentalButton", Widgets.Button("Parents", b, "MainMenu.Parents"))
                .Set("cyvatra2PromotionButton", Widgets.Button("Sequel", b, "MainMenu.Sequel"))
                .Set("dealPromotionButton", Widgets.Button("Deal", b, "MainMenu.Deal"));

            GameObject news = Widgets.Button("News", t);
            menu.Set("newsButton", news)
                .Set("newsImage", SceneSetup.Create<UISprite>("NewsImage", news.transform))
                .Set("newsTitleLabel", Widgets.Text("NewsTitle", news.transform));

            // The handler is declared first and assigned afterwards, so the lambda can refer to
            // itself and unsubscribe.
            Action<Scene, LoadSceneMode> entered = null;
            entered = (scene, mode) =>
            {
                // The handler removes itself before activating the menu, so it runs on the first
                // scene load only, and later loads don't activate the menu again.
                SceneManager.sceneLoaded -= entered;
                MenuManager.Instance.ActivateMenu(MenuName);
            };
            SceneManager.sceneLoaded += entered;
        }
    }
}
