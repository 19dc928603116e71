/*
 * Builds the level editor's HUD in one pass. It creates a UIRoot with the EditorHUD under it, a
 * blocker collider and four trickset buttons, each with a hidden hook and finger. It then makes a
 * bottom palette whose single TrickUIItem is handed to the TricksList as its prefab, and four
 * inactive drop zones. Every object is created first and only then passed to the hud through the
 * chained Set calls at the end, so each field points at a live object. The hud is left inactive
 * when Build returns.
 */
using System.Collections.Generic;
using CYVATRA.LevelEditor.UI;
using CYVATRA.LevelEditor.UI.Buttons;
using CYVATRA.LevelEditor.UI.DragDrop;
using CYVATRA.LevelEditor.UI.Listings;
using UnityEngine;

namespace Host.Scenes.LevelEditor
{
    /// <summary>
    /// The editor's menu "LevelEditor" (EditorHUD): back, world, test and trickset buttons, the
    /// palette of tricks along the bottom of the screen (each item a TrickUIItem showing the
    /// trick's image and how many are left), and one drop zone per trickset for the placed
    /// tricks' items.
    /// </summary>
    public static class EditorHud
    {
        public static void Build()
        {
            UIRoot root = SceneSetup.Create<UIRoot>("EditorUI");
            EditorHUD hud = SceneSetup.Create<EditorHUD>("LevelEditor", root.transform);
            Transform t = hud.transform;

            BoxCollider blocker = SceneSetup.Create<BoxCollider>("Blocker", t);
            // The blocker's collider spans 1920 by 1080 with zero depth, a whole screen at that
            // size.
            blocker.size = new Vector3(1920f, 1080f, 0f);
            GameObject overlay = Widgets.Empty("SpecialOverlay", t);
            GameObject tutorialPanel = Widgets.Empty("TutorialPanel", t);

            var tricksetButtons = new List<GameObject>();
            var hooks = new List<GameObject>();
            var fingers = new List<TutorialFinger>();
            // Four tricksets with ids 0 to 3, the same ids the four drop zones get below. The
            // three lists are filled in the same order, so hooks[i] and fingers[i] belong to
            // tricksetButtons[i].
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Widgets.Button("Trickset" + (i + 1) + "Button", t, "Trick " + (i + 1));
                // Buttons sit 200 apart at height 480: i = 0 gives x = -300, and i = 3 gives x =
                // 300.
                button.transform.localPosition = new Vector3(-300f + 200f * i, 480f, 0f);
                button.AddComponent<TricksetButton>().Id = i;
                button.AddComponent<UISprite>();
                tricksetButtons.Add(button);
                GameObject hook = Widgets.Sprite("Hook" + (i + 1), button.transform).gameObject;
                // The hook and finger are children of their button and start hidden.
                hook.SetActive(false);
                hooks.Add(hook);
                TutorialFinger finger = SceneSetup.Create<TutorialFinger>("Finger" + (i + 1), button.transform);
                finger.gameObject.SetActive(false);
                fingers.Add(finger);
            }

            // The palette: a scroll view along the bottom, the grid centring on a trick.
            UIScrollView scrollView = SceneSetup.Create<UIScrollView>("PaletteView", t);
            scrollView.transform.localPosition = new Vector3(-300f, -450f, 0f);
            scrollView.gameObject.AddComponent<UIPanel>();
            UIGrid grid = SceneSetup.Create<UIGrid>("Palette", scrollView.transform);
            // Each cell is 120 wide, 20 more than the item's 100-wide collider, which leaves a gap
            // between items.
            grid.cellWidth = 120f;
            grid.gameObject.AddComponent<UICenterOnChild>();
            TricksList tricksList = grid.gameObject.AddComponent<TricksList>();

            // The palette item: dragging it drags a copy out; placed copies go into the drop zones.
            BoxCollider itemBox = SceneSetup.Create<BoxCollider>("TrickItem", grid.transform);
            itemBox.size = new Vector3(100f, 100f, 0f);
            GameObject item = itemBox.gameObject;
            UISprite image = Widgets.Sprite("Image", item.transform);
            GameObject counter = Widgets.Empty("Counter", item.transform);
            UILabel count = Widgets.Label("Count", counter.transform);
            GameObject background = Widgets.Sprite("Background", item.transform).gameObject;
            UISprite bounds = Widgets.Sprite("Bounds", item.transform);
            GameObject delete = Widgets.Button("Delete", item.transform, "X");
            // The delete button starts hidden. Its click calls DeleteTrickItem by name on the
            // TrickDeleteButton, which was handed this item as its trickItem.
            delete.SetActive(false);
            TrickDeleteButton deleteButton = delete.AddComponent<TrickDeleteButton>().Set("trickItem", item);
            delete.AddComponent<UIButton>().onClick.Add(new EventDelegate(deleteButton, "DeleteTrickItem"));
            // The item is built inside the grid and then passed to the list as trickItemPrefab, so
            // the template itself sits in the palette. An empty arrows array is assigned.
            TrickUIItem trickItem = item.AddComponent<TrickUIItem>()
                .Set("levelEditorMenu", hud)
                .Set("boxCollider", itemBox)
                .Set("dragScrollView", item.AddComponent<UIDragScrollView>())
                .Set("trickImage", image)
                .Set("deleteButton", delete)
                .Set("counter", counter)
                .Set("counterLabel", count)
                .Set("backgroundButton", background)
                .Set("boundsSprite", bounds)
                .Set("arrows", new UISprite[0]);
            trickItem.cloneOnDrag = true;
            tricksList.Set("trickItemPrefab", item).Set("grid", grid);

            for (int i = 0; i < 4; i++)
            {
                // Zone ids 0 to 3 line up with the TricksetButton ids. Every zone starts inactive.
                TrickDropZone zone = SceneSetup.Create<TrickDropZone>("DropZone" + (i + 1), t);
                zone.Id = i;
                zone.gameObject.SetActive(false);
            }

            // At places the tutorial label and the current-trickset label. Highlighted trickset
            // items use yellow and the rest use white.
            hud.Set("blocker", blocker.gameObject)
                .Set("specialOverlayPanel", overlay.transform)
                .Set("tutorialPanel", tutorialPanel.transform)
                .Set("tutorialLabel", Widgets.Label("TutorialText", t).At(-175f, 165f))
                .Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("selectWorldButton", Widgets.Button("SelectWorld", t, "World"))
                .Set("testLevelButton", Widgets.Button("TestLevel", t, "Test"))
                .Set("tricksetButtons", tricksetButtons)
                .Set("tricksetButtonHooks", hooks)
                .Set("tricksetFingerAnimations", fingers)
                .Set("grid", grid.gameObject)
                .Set("scrollView", scrollView)
                .Set("highlightColor", Color.yellow)
                .Set("defaultColor", Color.white)
                .Set("currentTrickLabel", Widgets.Label("CurrentTrickset", t).At(0f, 400f));
            // Deactivation comes last, after every field has been set.
            hud.gameObject.SetActive(false);
        }
    }
}
