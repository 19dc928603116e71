/*
 * Shows a buy menu with a pooled preview of ShopManager.CurrentShopItem. The preview is built once
 * per enable, when OnShowMenu is called with this menu. It is replaced when rebuilt, returned to
 * the pool on Hide, and handles back navigation while it exists. Without a preview, back
 * navigation falls to the base menu.
 */
using elbeRo.Pooling;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using CYVATRA.Shop;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    public sealed class UIShopBuyMenu : UIMDSMenu
    {
        private AbstractPreviewContainer previewInstance;

        private bool isInitialized;

        /// <summary>
        /// Tells the preview where to go next: "DressUpMenu" when dress-up is enabled, otherwise
        /// "Shop".
        /// </summary>
        private string NextMenuTarget
        {
            get
            {
                string target = "Shop";

                if (GameLogic.GameSettings.DressUpEnabled) target = "DressUpMenu";

                return target;
            }
        }

        public GameObject CurrentBuyButton
        {
            get { return previewInstance.BuyButton; }
        }

        private void OnDisable()
        {
            // Clearing the flag lets the next show after re-enabling rebuild the preview. The
            // tempt-offer mode is also switched off.
            isInitialized = false;
            ShopManager.TemptBuyOfferMode = false;
        }

        public override void Hide()
        {
            if (previewInstance)
            {
                GameObjectPool.ReturnToPool(previewInstance.cachedGameObject);
                previewInstance = null;
            }

            base.Hide();
        }

        private void OnShowMenu(elbeRo.UI.Window.Menu menu)
        {
            if (menu == this && !isInitialized)
            {
                UpdatePreviewContainer();

                isInitialized = true;
            }
        }

        private void UpdatePreviewContainer()
        {
            // An older preview is tweened out and returned to the pool before a new one is made,
            // so this menu holds at most one instance.
            if (previewInstance)
            {
                previewInstance.TweenOut();
                GameObjectPool.ReturnToPool(previewInstance.cachedGameObject);
                previewInstance = null;
            }

            IPreviewItem iPreview = ShopManager.CurrentShopItem as IPreviewItem;

            // Items that are not IPreviewItem, disallow preview or lack a prefab get no preview.
            // previewInstance then stays null, but CurrentBuyButton expects it set.
            if (iPreview != null && iPreview.AllowPreview && iPreview.ShopPreviewPrefab)
            {
                GameObject go = GameObjectPool.Instantiate(
                    iPreview.ShopPreviewPrefab,
                    cachedTransform);

                go.SetActive(true);
                
                // The prefab is expected to carry an AbstractPreviewContainer on its root.
                previewInstance = go.GetComponent<AbstractPreviewContainer>();
                previewInstance.UpdateData(ShopManager.CurrentShopItem, NextMenuTarget);
                
                previewInstance.TweenIn();
            }
        }

        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            if (previewInstance) previewInstance.NavigateBack(previousMenu);
            else base.HandleNavigateBack(previousMenu);
        }
    }
}
