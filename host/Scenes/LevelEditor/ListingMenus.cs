/*
 * Builds the four level listing menus under parent. Each comes from Menu, which adds the five
 * shared tab buttons and leaves the menu inactive. The create, new and top-rated menus get a
 * vertical list from List, whose level template is made by LevelButton and moved into the list's
 * grid. The create menu's UserLevels also receives an empty-slot template and the create button.
 * The load menu links an input field to LoadWindow, and the editor dialogues are built last.
 */
using System.Collections.Generic;
using CYVATRA.LevelEditor;
using CYVATRA.LevelEditor.UI;
using CYVATRA.LevelEditor.UI.Buttons;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.UI.Menu;
using Host.Assets;
using UnityEngine;

namespace Host.Scenes.LevelEditor
{
    /// <summary>
    /// The main menu's level editor menus, each a ListingsMenu with the tabs Back, Top rated,
    /// New, Load and Mine: "LevelEditorCreate" (the player's levels, the create button, empty
    /// slots and the unlock-all purchase), "LevelEditorNew" (the latest shared levels), "LevelEditorTopRated" and
    /// "LevelEditorLoad" (a level id typed into LevelIdInput, loaded by LoadLevel).
    /// </summary>
    public static class ListingMenus
    {
        public static void Build(Transform parent)
        {

            // The player's own list uses UserLevelButton, so its template gets a delete button and
            // a send-to-friend button.
            ListingsMenu create = Menu("LevelEditorCreate", parent);
            Transform levels = List<UserLevels>(create, LevelButton<UserLevelButton>("UserLevel")).transform;
            // The empty-slot template goes into the same grid as the level template and the Rate
            // Us template, not into the menu.
            BoxCollider slot = SceneSetup.Create<BoxCollider>("EmptySlot", levels);
            slot.gameObject.AddComponent<EmptySlotButton>();
            slot.gameObject.AddComponent<UIDragScrollView>();
            GameObject createButton = Widgets.Button("CreateLevel", create.transform);
            CreateLevelButton creation = createButton.AddComponent<CreateLevelButton>()
                .Set("labelWatchToCreate", Widgets.Label("CreateLevelLabel", createButton.transform))
                .Set("spriteWatchVideo", Widgets.Sprite("WatchVideo", createButton.transform))
                .Set("labelMaxAmountReached", Widgets.Label("MaximumReached", createButton.transform, "No more free slots"));
            // levels is the grid's transform, so GetComponent finds the UserLevels that List added
            // there.
            levels.GetComponent<UserLevels>().Set("slotPrefab", slot.gameObject).Set("createButton", creation);
            // The purchase button is given IAPAssets.EditorUnlockAll as its sku.
            Widgets.Button("UnlockAll", create.transform, "Unlock all tricks").AddComponent<UIPurchaseCreditsButton>().Set("sku", IAPAssets.EditorUnlockAll);

            // The new and top-rated lists both use LatestLevelButton, so both templates get three
            // stars and no delete button.
            List<LatestLevels>(Menu("LevelEditorNew", parent), LevelButton<LatestLevelButton>("LatestLevel"));
            List<TopRatedLevels>(Menu("LevelEditorTopRated", parent), LevelButton<LatestLevelButton>("TopLevel"));

            ListingsMenu load = Menu("LevelEditorLoad", parent);
            UIInput input = SceneSetup.Create<UIInput>("LevelIdInput", load.transform);
            // The collider makes the input field touchable.
            input.gameObject.AddComponent<BoxCollider>();
            input.label = Widgets.Label("LevelIdText", input.transform);
            input.defaultText = "Enter a level id";
            LoadWindow window = load.gameObject.AddComponent<LoadWindow>().Set("inputField", input).Set("submitButton", Widgets.Button("LoadLevel", load.transform, "Load"));
            // Submitting the field calls LoadWindow's HandleInputFieldSubmission, which
            // EventDelegate looks up by name.
            input.onSubmit.Add(new EventDelegate(window, "HandleInputFieldSubmission"));

            EditorDialogues.Build();
        }

        private static ListingsMenu Menu(string name, Transform parent)
        {
            ListingsMenu menu = SceneSetup.Create<ListingsMenu>(name, parent);
            Transform t = menu.transform;
            menu.Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("topRatedButton", Widgets.Button("TopRated", t, "Top rated"))
                .Set("newButton", Widgets.Button("New", t, "New"))
                .Set("loadButton", Widgets.Button("Load", t, "Load"))
                .Set("createButton", Widgets.Button("Mine", t, "Mine"));
            // Every listing menu starts inactive.
            menu.gameObject.SetActive(false);
            return menu;
        }

        /// <summary>A scrolling grid of levels, its button and Rate Us templates inside it.</summary>
        private static T List<T>(ListingsMenu menu, GameObject button) where T : AbstractLevelList
        {
            UIScrollView view = SceneSetup.Create<UIScrollView>("Levels", menu.transform);
            // The list scrolls only vertically.
            view.movement = UIScrollView.Movement.Vertical;
            view.gameObject.AddComponent<UIPanel>();
            UIGrid grid = SceneSetup.Create<UIGrid>("Grid", view.transform);
            // Passing false keeps the template's local position, so the button keeps its own
            // layout inside the grid even though it was built without a parent.
            button.transform.SetParent(grid.transform, false);
            BoxCollider rateUs = SceneSetup.Create<BoxCollider>("RateUs", grid.transform);
            rateUs.gameObject.AddComponent<UIDragScrollView>();
            rateUs.gameObject.AddComponent<RateUsButton>();
            Widgets.Label("RateUsLabel", rateUs.transform, "Rate us");
            // T is added to the grid, not to the scroll view. levelPrefab and rateUsPrefab are the
            // two children just placed there.
            return grid.gameObject.AddComponent<T>().Set("levelPrefab", button).Set("rateUsPrefab", rateUs.gameObject);
        }

        /// <summary>A level's button: its id or name, date, likes, stars, and play or edit (the player's own: delete, or send to a friend once shared).</summary>
        private static GameObject LevelButton<T>(string name) where T : AbstractLevelButton
        {
            // The template is created without a parent, and List moves it into a grid afterwards.
            BoxCollider box = SceneSetup.Create<BoxCollider>(name, null);
            Transform t = box.transform;
            box.gameObject.AddComponent<UIDragScrollView>();
            // Only UserLevelButton gets a delete button. For any other T, delete stays null and
            // deleteButton is set to null.
            GameObject delete = typeof(T) == typeof(UserLevelButton) ? Widgets.Button("DeleteLevel", t, "Delete") : null;
            GameObject likes = Widgets.Sprite("Likes", t).gameObject;
            T button = box.gameObject.AddComponent<T>()
                .Set("labelTitle", Widgets.Label("Title", t))
                .Set("labelGreenTextOverlay", Widgets.Label("Date", t))
                .Set("image", Widgets.Sprite("Image", t))
                .Set("deleteButton", delete)
                .Set("editLabel", Widgets.Label("EditLabel", t, "Edit"))
                .Set("playLabel", Widgets.Label("PlayLabel", t, "Play"))
                .Set("greenBackground", Widgets.Sprite("MineMark", t).gameObject)
                .Set("likesLabel", Widgets.Label("LikesCount", likes.transform))
                .Set("likesImage", likes);
            // delete is non-null exactly when T is UserLevelButton, so only the player's own
            // levels get the send-to-friend button.
            if (delete != null) button.Set("sendToFriend", Widgets.Button("SendToFriend", t, "Send to a friend").AddComponent<SendToFriendButton>());
            // The check uses the instance's type, so any T that is a LatestLevelButton gets the
            // three sprites Star1 to Star3.
            if (button is LatestLevelButton)
            {
                var stars = new List<GameObject>();
                for (int i = 1; i <= 3; i++) stars.Add(Widgets.Sprite("Star" + i, t).gameObject);
                button.Set("stars", stars);
            }
            return box.gameObject;
        }
    }
}
