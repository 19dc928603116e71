/*
 * Builds the dress-up menu under ui: coins, three category tabs, a scrolled item grid with a tile
 * template, a dolphin preview, an unlock area with a buy button and prices, and the polaroid share
 * parts. The tabs are instances of DressUpMenu's non-public nested CategoryButton type. They are
 * created through reflection into an array of that exact element type, so the menu's categoryTabs
 * field can take it. The scroll view is fetched from the menu's children only after
 * ShopPart.ScrolledGrid has created it inside the Set chain.
 */
using System;
using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game.DressUp.UI;
using elbeRo.Audio;
using elbeRo.Legacy.NGUIExtensions.UI.Transition;
using elbeRo.UI.Transition;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The dress-up menu ("DressUpMenu"): the Hats, Trails and Fun tabs, a grid of the tab's items
    /// (each tapped by its icon's name), the None button, the dolphin wearing the preview, the
    /// price and buy button of a locked item, and the polaroid and share button.
    /// </summary>
    public static class ShopDressUpPart
    {
        public static void Build(Transform ui)
        {
            DressUpMenu menu = Widgets.Menu<DressUpMenu>("DressUpMenu", ui);
            Transform t = menu.transform;
            Widgets.Label("Title", t, "DressUp.Title");
            ShopPart.Coins(t);

            // The nested type is found by name with NonPublic. If CategoryButton is renamed,
            // tabType becomes null and Array.CreateInstance throws.
            Type tabType = typeof(DressUpMenu).GetNestedType("CategoryButton", System.Reflection.BindingFlags.NonPublic);
            // Array.CreateInstance gives a CategoryButton array, not an object array, so its
            // element type matches the field's.
            Array tabs = Array.CreateInstance(tabType, 3);
            string[] names = { "Hats", "Trails", "Fun" };
            // Tab i gets the EquipCategory cast from i: Hats is 0, Trails 1 and Fun 2. The order
            // of names therefore has to match the order of the enum.
            for (int i = 0; i < names.Length; i++)
            {
                GameObject button = Widgets.Button(names[i], t, "DressUp." + names[i]);
                // Activator.CreateInstance(Type) needs CategoryButton to have a parameterless
                // constructor.
                object tab = Activator.CreateInstance(tabType);
                tab.Set("category", (EquipCategory)i)
                    .Set("button", button)
                    .Set("iconSprite", button.GetComponent<UISprite>())
                    .Set("selectedBackground", SceneSetup.Create<UISprite>("Selected", button.transform).gameObject)
                    .Set("inactiveBackground", SceneSetup.Create<UISprite>("Inactive", button.transform).gameObject);
                tabs.SetValue(tab, i);
            }

            GameObject polaroid = new GameObject("Polaroid");
            polaroid.transform.SetParent(t, false);
            UIPanel logo = SceneSetup.Create<UIPanel>("ScreenshotLogo", t);
            // The logo panel's fade is stored as screenshotLogoTween and is also the one entry in
            // ignoredTransitions.
            AbstractTransition logoTween = logo.gameObject.AddComponent<PanelAlphaTransition>();
            GameObject unlock = new GameObject("Unlock");
            unlock.transform.SetParent(t, false);
            GameObject buy = Widgets.Button("Buy", unlock.transform);
            DolphinSpawner dolphin = SceneSetup.Create<DolphinSpawner>("DressUpDolphin", t);

            menu.Set("categoryTabs", tabs)
                .Set("tabSelectedColor", Color.yellow)
                .Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("addCoinsButton", Widgets.Button("AddCoins", t, "AddCoins"))
                .Set("noneButton", Widgets.Button("None", t, "DressUp.None"))
                .Set("grid", ShopPart.ScrolledGrid<UIGrid>("Items", t))
                .Set("gridItemPrefab", ItemTile())
                .Set("selectionCursor", SceneSetup.Create<UISprite>("Cursor", t).gameObject)
                .Set("dolphinPreview", dolphin)
                .Set("dolphinAnimator", dolphin.gameObject.AddComponent<Animator>())
                .Set("unlockContainer", unlock)
                .Set("buyButton", buy)
                .Set("buyButtonLabel", Widgets.Label("BuyLabel", buy.transform, "Buy"))
                .Set("coinPriceLabel", Widgets.Text("Price", unlock.transform))
                .Set("iapPriceLabel", Widgets.Text("StorePrice", unlock.transform))
                .Set("videoUnlockLabel", Widgets.Label("Video", unlock.transform, "Shop.Video"))
                .Set("polaroid", polaroid)
                .Set("polaroidOutfit", SceneSetup.Create<UISprite>("Outfit", polaroid.transform))
                .Set("shareOutfitButton", Widgets.Button("Share", t, "DressUp.Share"))
                .Set("screenshotLogoTween", logoTween)
                .Set("ignoredTransitions", new List<AbstractTransition> { logoTween })
                .Set("previewLabel", Widgets.Label("Preview", t, "DressUp.Preview").gameObject)
                .Set("changeItemTrailEffect", ShopPart.Trail("ItemTrail"))
                .Set("purchaseSuccessfulFX", ShopPart.Effect("BoughtEffect"))
                .Set("purchaseSuccessfulSFX", ScriptableObject.CreateInstance<AudioObject>());
            // This runs after the chain because the scroll view is made by ScrolledGrid above.
            // Passing true lets the search include inactive children.
            menu.Set("scrollView", menu.GetComponentInChildren<UIScrollView>(true));
        }

        /// <summary>An item's cell: its icon, a mark while the dolphin wears it, a lock until it is bought.</summary>
        private static GameObject ItemTile()
        {
            // Built the same way as the costume preview, parentless inside Engine.Assets(), and
            // passed to the menu as gridItemPrefab.
            using (Engine.Assets())
            {
                UIDressUpItem item = SceneSetup.Create<UIDressUpItem>("ItemTile");
                // The collider makes the tile touchable.
                item.gameObject.AddComponent<BoxCollider>();
                Transform t = item.transform;
                item.Set("icon", SceneSetup.Create<UISprite>("Icon", t))
                    .Set("previewContainer", t)
                    .Set("equippedMarker", Widgets.Label("Worn", t, "Shop.Worn").gameObject)
                    .Set("lockIcon", Widgets.Label("Locked", t, "DressUp.Locked").gameObject);
                return item.gameObject;
            }
        }
    }
}
