/*
 * Builds a small UI in code: a root, a camera, a MenuManager, and menus whose panels fade in and
 * out. It drives them frame by frame with Engine.Run and RunSeconds, tapping through UICamera and
 * pressing keys through HostInput. Tests check which menu is current, each menu's state flags,
 * which labels are visible and the order of MenuSwitchEvent calls. QuestionDialog is built like
 * the game's dialogs and shows that a dialog takes the back key and blocker taps before the menu
 * under it. A third test checks that a localized label follows a change of language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Legacy.NGUIExtensions.UI.Transition;
using elbeRo.Localization;
using elbeRo.UI.Localization;
using elbeRo.UI.Window;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using welviTix.NGUIExtensions.UI.ButtonTweens;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A dialog as the game's dialogs are made: a public Show that fills in its data and calls
    /// ShowInternal; it counts its default actions.
    /// </summary>
    public sealed class QuestionDialog : AbstractDialog<QuestionDialog>
    {
        /// <summary>
        /// Set by the test that builds the dialog; UpdateData writes the question text into it.
        /// </summary>
        public UILabel question;
        /// <summary>
        /// Raised each time the default action runs, whether from the back key, a tap on the
        /// blocker or the Close button.
        /// </summary>
        public int defaultActions;

        public void Show(Action onHide = null, bool hideMenu = false)
        {
            // Set before ShowInternal so the dialog already knows, while it opens, whether to hide
            // the current menu.
            HideCurrentMenu = hideMenu;
            ShowInternal(onHide);
        }

        public override void UpdateData()
        {
            // This text is what the tests find among the visible labels while the dialog is open.
            question.text = "Really leave?";
        }

        protected override void PerformDefaultAction()
        {
            // Counted before the base call; the asserts below show that the base closes the dialog
            // and calls onHide.
            defaultActions++;
            base.PerformDefaultAction();
        }
    }

    public class UIFrameworkTests : GameTest
    {
        /// <summary>
        /// Fade time of every menu and dialog; Settle waits 0.1 s longer than this so each
        /// transition has finished.
        /// </summary>
        private const float TransitionTime = 0.2f;

        /// <summary>
        /// Set by BuildMenus and used by the tests after it.
        /// </summary>
        private MenuManager manager;
        private UIRoot root;

        /// <summary>
        /// A UI root with its camera and a menu manager holding inactive menus; each menu fades
        /// its panel in and out and shows one label and one button.
        /// </summary>
        private void BuildMenus(params string[] names)
        {
            using (Engine.Building())
            {
                root = SceneSetup.Create<UIRoot>("UI Root");
                var cam = SceneSetup.Create<Camera>("UICamera", root.transform);
                cam.gameObject.AddComponent<UICamera>();
                manager = SceneSetup.Create<MenuManager>("MenuManager", root.transform);
                var atlas = SceneSetup.Create<UIAtlas>("Atlas", root.transform);
                // A 256×128 texture with one sprite covering all of it, so each menu's "sparkle"
                // sprite can be found in the atlas.
                atlas.texture = new Texture2D(256, 128);
                atlas.spriteList.Add(new UISpriteData { name = "sparkle", width = 256, height = 128 });
                foreach (string name in names)
                {
                    var menu = SceneSetup.Create<UIMDSMenu>(name, manager.transform);
                    menu.gameObject.AddComponent<UIPanel>();
                    menu.gameObject.AddComponent<PanelAlphaTransition>().Set("time", TransitionTime);
                    SceneSetup.Create<UILabel>(name + "Title", menu.transform).text = name + " title";
                    var button = SceneSetup.Create<BoxCollider>(name + "Button", menu.transform);
                    button.gameObject.AddComponent<UIButtonPressTweenScale>();
                    var sparkle = SceneSetup.Create<UIAnimatedSprite>(name + "Sparkle", menu.transform);
                    sparkle.atlas = atlas;
                    sparkle.spriteName = "sparkle";
                    sparkle.width = 4;
                    sparkle.height = 2;
                    // Menus start inactive; ActivateMenu brings them in.
                    menu.gameObject.SetActive(false);
                }
            }
        }

        private static List<string> VisibleTexts()
        {
            // Only labels currently visible are returned, so a hidden or deactivated menu's title
            // does not appear.
            return UILabel.GetVisibleLabels().Select(l => l.text).ToList();
        }

        private static void PressBack()
        {
            UnityEngine.Hosting.HostInput.PressKey(KeyCode.Escape);
            // Three frames give the key time to be read and handled.
            Engine.Run(3);
        }

        private static void Settle()
        {
            Engine.RunSeconds(TransitionTime + 0.1f);
        }

        [Fact]
        public void MenusSwitchAsTheDeactivationTypeSaysAndBackGoesToThePreviousOne()
        {
            BuildMenus("MainMenu", "Options", "Shop");
            var switches = new List<string>();
            // Records each switch as previous>current, with "-" for none; the first activation
            // logs "->MainMenu".
            EventSystem.EventDelegate<MenuSwitchEvent> onSwitch = e =>
                switches.Add((e.PreviousMenu ? e.PreviousMenu.name : "-") + ">" + (e.Menu ? e.Menu.name : "-"));
            EventSystem.Instance.AddListener(onSwitch);
            Menu main = manager.GetMenu("MainMenu");
            Menu options = manager.GetMenu("Options");
            Menu shop = manager.GetMenu("Shop");

            bool completed = false;
            // The callback runs only once the fade-in has finished.
            manager.ActivateMenu("MainMenu", () => completed = true);
            Engine.Run(1);
            // On its way in the menu takes no touches and the back key waits.
            Assert.True(manager.IsPendingTransition);
            // Tap returns false because the button did not take the touch.
            Assert.False(UICamera.Tap(GameObject.Find("MainMenuButton")));
            Settle();
            Assert.True(completed);
            Assert.Same(main, manager.CurrentMenu);
            Assert.True(main.IsActive);
            Assert.Equal(new[] { "MainMenu title" }, VisibleTexts());
            Assert.True(UICamera.Tap(GameObject.Find("MainMenuButton")));

            // Deactivate: the main menu goes out of view and is deactivated.
            manager.ActivateMenu("Options", null, MenuDeactivationType.Deactivate);
            // Back is pressed while Options is still coming in.
            PressBack();
            Assert.True(options.IsPending);
            Settle();
            Assert.Same(options, manager.CurrentMenu);
            Assert.True(main.IsDeactivated);
            Assert.False(main.gameObject.activeSelf);
            Assert.Equal(new[] { "Options title" }, VisibleTexts());
            // The manager remembers Main as the menu to return to from Options.
            Assert.Same(main, manager.GetPreviousMenu(options));

            // The back key pressed while the switch was pending did nothing; now it goes back.
            PressBack();
            Settle();
            Assert.Same(main, manager.CurrentMenu);
            Assert.True(main.IsActive);
            Assert.True(options.IsDeactivated);
            Assert.Equal(new[] { "MainMenu title" }, VisibleTexts());

            // Hide: the main menu stays active but out of view until it is current again.
            manager.ActivateMenu("Shop", null, MenuDeactivationType.Hide);
            Settle();
            Assert.True(main.IsActive);
            Assert.True(main.IsHidden);
            Assert.Equal(new[] { "Shop title" }, VisibleTexts());
            PressBack();
            Settle();
            Assert.Same(main, manager.CurrentMenu);
            Assert.False(main.IsHidden);
            Assert.Equal(new[] { "MainMenu title" }, VisibleTexts());

            // None: the main menu stays in view under the options.
            manager.ActivateMenu("Options", null, MenuDeactivationType.None);
            Settle();
            Assert.True(main.IsActive);
            Assert.Equal(new[] { "MainMenu title", "Options title" }, VisibleTexts());
            // NavigateBack does the same as the back key.
            manager.NavigateBack();
            Settle();
            Assert.Equal(new[] { "MainMenu title" }, VisibleTexts());

            Assert.Equal(new[] { "->MainMenu", "MainMenu>Options", "Options>MainMenu", "MainMenu>Shop", "Shop>MainMenu", "MainMenu>Options", "Options>MainMenu" }, switches);
            // Shop was left through the back key, which deactivated it.
            Assert.True(shop.IsDeactivated);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void DialogTakesTheBackKeyAndItsBlockerAndHidesTheMenuIfAsked()
        {
            BuildMenus("MainMenu", "Options");
            QuestionDialog dialog;
            using (Engine.Building())
            {
                dialog = SceneSetup.Create<QuestionDialog>("QuestionDialog", root.transform);
                dialog.gameObject.AddComponent<UIPanel>();
                dialog.gameObject.AddComponent<PanelAlphaTransition>().Set("time", TransitionTime);
                dialog.question = SceneSetup.Create<UILabel>("Question", dialog.transform);
                var blocker = SceneSetup.Create<BoxCollider>("Blocker", dialog.transform);
                var close = SceneSetup.Create<BoxCollider>("Close", dialog.transform);
                // Set returns the dialog, so the blocker and close button are wired in one chain.
                dialog.Set("blocker", blocker.gameObject).Set("closeButton", close.gameObject);
            }
            // After one frame the dialog has switched itself off until it is shown.
            Engine.Run(1);
            Assert.False(dialog.gameObject.activeSelf);
            manager.ActivateMenu("MainMenu");
            Settle();
            manager.ActivateMenu("Options", null, MenuDeactivationType.Deactivate);
            Settle();

            int hidden = 0;
            // Instance is the dialog created above; onHide counts each time it closes.
            QuestionDialog.Instance.Show(() => hidden++);
            Engine.Run(1);
            // Until it has come in, its buttons take no touches; the blocker always does.
            Assert.False(UICamera.Tap(GameObject.Find("Close")));
            Settle();
            Assert.True(manager.IsAnyDialogActive);
            Assert.Equal(new[] { "Options title", "Really leave?" }, VisibleTexts());

            // The back key closes the dialog, not the menu.
            PressBack();
            Settle();
            Assert.Equal(1, dialog.defaultActions);
            Assert.Equal(1, hidden);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.False(manager.IsAnyDialogActive);
            Assert.Equal("Options", manager.CurrentMenu.name);
            Assert.Equal(new[] { "Options title" }, VisibleTexts());

            // A tap on the blocker does the same.
            QuestionDialog.Instance.Show(() => hidden++);
            Settle();
            // The blocker takes the tap once the dialog is in.
            Assert.True(UICamera.Tap(GameObject.Find("Blocker")));
            Settle();
            Assert.Equal(2, dialog.defaultActions);
            Assert.Equal(2, hidden);

            // A dialog that hides the current menu brings it back when it goes.
            QuestionDialog.Instance.Show(null, true);
            Settle();
            Assert.Equal(new[] { "Really leave?" }, VisibleTexts());
            Assert.True(UICamera.Tap(GameObject.Find("Close")));
            Settle();
            Assert.Equal(3, dialog.defaultActions);
            Assert.Equal(new[] { "Options title" }, VisibleTexts());

            // Without a dialog the back key goes back again.
            PressBack();
            Settle();
            Assert.Equal("MainMenu", manager.CurrentMenu.name);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void LocalizedLabelShowsTheTextWithItsParametersAndFollowsTheLanguage()
        {
            UILabel label;
            using (Engine.Building())
            {
                var uiRoot = SceneSetup.Create<UIRoot>("UI Root");
                label = SceneSetup.Create<UILabel>("DayLabel", uiRoot.transform);
                label.gameObject.AddComponent<UILocalizeLabel>()
                    .Set("key", "day_daily_bonus_txt")
                    .Set("parameters", new[] { new UILocalizeLabel.UILocalizeLabelParameter { key = "{DAY}", value = "3" } });
            }
            // finally puts the language back to English even if an assertion fails, so later tests
            // are not affected.
            try
            {
                Engine.Run(2);
                Assert.Equal("Day 3", label.text);

                Localizer.CurrentLanguage = "German";
                // The label changes text as soon as the language is switched, with no frame run in
                // between.
                Assert.Equal("Tag 3", label.text);
            }
            finally
            {
                Localizer.CurrentLanguage = "English";
            }
            Assert.Equal("Day 3", label.text);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }
    }
}
