/*
 * Runs the limited-deal purchase menu, which listens for store purchase results while enabled and
 * sends the player back to the shop's Sale category. A cancelled purchase of a limited deal
 * reopens the shop scrolled to that deal. A new successful purchase hands the costume and coin
 * gift to the SalesGrid and broadcasts the deal id, so the matching UILimitedItem can hide itself.
 * The back button and back navigation both go through HandleBackButtonClickEvent.
 */
using elbeRo.EventSystems;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Events.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/UI/Shop/ShopLimitedBuy")]
    public class UIShopLimitedBuyMenu : UIMDSMenu
    {
        [SerializeField]
        private GameObject backButton;

        [SerializeField]
        private GameObject removeAdsLabel;

        protected override void Awake()
        {
            base.Awake();
            
            if (backButton)
            {
                UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // These listeners are removed in OnDisable, so purchase results are handled only while
            // this menu is enabled.
            EventSystem.Instance.AddListener<PurchaseCanceledEvent>(HandlePurchaseCanceledEvent);
            EventSystem.Instance.AddListener<PurchaseSucceededEvent>(HandlePurchaseSucceededEvent);

            NGUITools.SetActive(removeAdsLabel, false);
        }

        protected virtual void OnDisable()
        {
            EventSystem.Instance.RemoveListener<PurchaseSucceededEvent>(HandlePurchaseSucceededEvent);
            EventSystem.Instance.RemoveListener<PurchaseCanceledEvent>(HandlePurchaseCanceledEvent);
        }

        private void ShowLimitedItem(int limitedItemId)
        {
            // The ShowWheelDirectly preference is cleared before the shop opens, both here and
            // after a successful purchase.
            PlayerPrefsManager.SetBool("ShowWheelDirectly", false);

            // Scrolling waits for the completion callback so that the Sale grid exists. A missing
            // Shop menu or SalesGrid skips the scroll.
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale, () =>
            {
                // Scroll to the limited item
                elbeRo.UI.Window.Menu shopMenu = MenuManager.Instance.GetMenu("Shop");

                if (shopMenu != null)
                {
                    SalesGrid salesGrid = shopMenu.GetComponentInChildren<SalesGrid>();

                    if (salesGrid != null)
                    {
                        salesGrid.ScrollToLimitedItem(limitedItemId);
                    }
                }
            });
        }

        private void HandlePurchaseCanceledEvent(PurchaseCanceledEvent @event)
        {
            // Purchases without a LimitedDealComponent are ignored.
            LimitedDealComponent limitedItem = @event.Item.GetComponent<LimitedDealComponent>();

            if (limitedItem != null)
            {
                ShowLimitedItem(limitedItem.DealId);
            }
        }

        private void HandlePurchaseSucceededEvent(PurchaseSucceededEvent @event)
        {
            // Restored purchases are skipped, so only new purchases change the grid.
            if (@event.Restored == false)
            {
                LimitedDealComponent limitedItem = @event.Item.GetComponent<LimitedDealComponent>();

                if (limitedItem != null)
                {
                    PlayerPrefsManager.SetBool("ShowWheelDirectly", false);

                    AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale, () =>
                    {
                        // Remove item purchased after activating shop
                        elbeRo.UI.Window.Menu shopMenu = MenuManager.Instance.GetMenu("Shop");
                        SalesGrid salesGrid = shopMenu.GetComponentInChildren<SalesGrid>();

                        if (salesGrid != null)
                        {
                            Game.Costumes.CostumeItem costume = limitedItem.Costume;
                            salesGrid.BuyLimitedItem(costume, limitedItem.CoinGift);
                        }

                        // The message reaches the private OnLimitedItemBought handler in
                        // UILimitedItem by name. DontRequireReceiver keeps a hierarchy without a
                        // receiver from logging an error.
                        shopMenu.BroadcastMessage("OnLimitedItemBought", limitedItem.DealId, SendMessageOptions.DontRequireReceiver);
                    });
                }
            }
        }

        private void HandleBackButtonClickEvent(GameObject button)
        {
            // A UILimitedItem under this menu means a deal is showing, so back returns to the shop
            // scrolled to that deal; otherwise the Shop menu simply opens.
            UILimitedItem limitedItemUI = GetComponentInChildren<UILimitedItem>();

            if(limitedItemUI)
            {
                ShowLimitedItem(limitedItemUI.LimitedItem.Id);
            }
            else
            {
                MenuManager.Instance.ActivateMenu("Shop");
            }
        }

        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // The OnClick message reaches the UIEventListener added in Awake, which invokes
            // HandleBackButtonClickEvent.
            backButton.SendMessage("OnClick");
        }
    }
}
