/*
 * Displays one limited-time deal in a sales grid: labels, localized prices, coin gift, costume
 * stats, image and a countdown. The deal's end time is kept in player preferences under a key
 * built from the deal id. StartDeal writes that value once, and GetTimeRemaining and FixedUpdate
 * read it. When the countdown ends, or when a purchase of this deal is broadcast, the item and its
 * filler items are hidden and the grid is repositioned. The buy button starts a parental-gated
 * purchase at the discount price.
 */
using System;
using System.Collections.Generic;
using elbeRo;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Social;
using CYVATRA.UI.Shop;
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/UI Limited Item")]
public class UILimitedItem : UIGridItem
{
    [SerializeField]
    private UILabel dealName;

    [SerializeField]
    private UILabel dealDescription;

    [SerializeField]
    private UILabel basePrice;

    [SerializeField]
    private UILabel discountPrice;

    [SerializeField]
    private UILabel giftAmount;

    [SerializeField]
    protected UILabel timer;

    [SerializeField]
    private UILabel airtime;

    [SerializeField]
    private UILabel speed;

    [SerializeField]
    private UITexture dealImage;

    [SerializeField]
    private GameObject buyButton;

    [VerifyNotNull, SerializeField]
    private GameObject noAdsLabel;

    protected ShopLimitedItem limitedItem;

    private bool isAvailable = true;

    /// <summary>
    /// Extra grid objects tied to this item, which are hidden together with it.
    /// </summary>
    private List<GameObject> fillerItems = new List<GameObject>();

    public bool IsAvailable
    {
        get { return isAvailable; }
        set { isAvailable = value; }
    }

    public List<GameObject> FillerItems
    {
        get { return fillerItems; }
        set { fillerItems = value; }
    }

    public SalesGrid ShopGrid { get; set; }

    public CostumeItem Costume { get; set; }

    public ShopLimitedItem LimitedItem
    {
        get { return limitedItem; }
        set { limitedItem = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        if (buyButton)
        {
            UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
        }
    }

    /// <summary>
    /// Runs each physics step: refreshes the timer label and hides an expired deal, unless this is
    /// an OfferShopLimitedItem. Nothing happens if no timer label is assigned.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (timer)
        {
            timer.text = GetTimeRemaining();

            if (limitedItem.IsDurationExceeded() && ((object)this as OfferShopLimitedItem) == null)
            {
                gameObject.SetActive(false);

                for (int i = 0; i < FillerItems.Count; i++)
                {
                    FillerItems[i].SetActive(false);
                }

                Grid.Grid.Reposition();
            }
        }
    }

    public void SetCostume(CostumeItem costume)
    {
        Costume = costume;
    }

    /// <summary>
    /// Stores the deal and fills only the labels that are assigned; the no-ads label is always
    /// hidden.
    /// </summary>
    public void UpdateLabels(ShopLimitedItem limited)
    {
        limitedItem = limited;

        if (dealName)
        {
            dealName.text = Localizer.Get(limited.Name);
        }

        if (dealDescription)
        {
            dealDescription.text = Localizer.Get(limited.Description);
        }

        if (basePrice)
        {
            string price;
            // The price text comes back from IAPManager through the out parameter.
            IAPManager.Instance.GetPrice(limited.BasePrice, out price);

            basePrice.text = price;
        }

        if (discountPrice)
        {
            string price;
            IAPManager.Instance.GetPrice(limited.DiscountPrice, out price);

            discountPrice.text = price;
        }

        if (giftAmount)
        {
            giftAmount.text = limited.CoinGiftAmount.IntToStringCulture();
        }

        if (timer)
        {
            timer.text = GetTimeRemaining();
        }

        if (airtime)
        {
            // Stats are shown as percentages. An AirTime of 0.75 gives 75, so the label reads
            // "75%[-] " plus the localized text with its last character removed. [-] is NGUI's
            // colour-reset tag.
            int value = Mathf.RoundToInt(limited.Costume.AirTime * 100f);
            string label = Localizer.Get("Airtime");
            label = label.Remove(label.Length - 1);
            airtime.text = value.ToString() + "%[-] " + label;
            airtime.color = new Color(1f,1f,1f,1f);

        }

        if (speed)
        {
            int value = Mathf.RoundToInt(limited.Costume.Speed * 100f);
            string label = Localizer.Get("Speed");
            label = label.Remove(label.Length - 1);
            speed.text = value.ToString() + "%[-] " + label;
            speed.color = new Color(1f,1f,1f,1f);
        }

        if (dealImage)
        {
            dealImage.mainTexture = limited.Image;
        }

        NGUITools.SetActive(noAdsLabel, false);
    }

    public override void UpdateData()
    {
        base.UpdateData();
        UpdateLabels(LimitedItem);

        NGUITools.SetActive(noAdsLabel, false);
    }

    public bool StartDeal()
    {
        // The stored value is an end time, not a start time: seconds since the Unix epoch plus the
        // deal duration.
        int key = PlayerPrefsManager.GetInt("LimitedDealStartTime" + limitedItem.Id);
        var utcRefTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // A value of 0 means no end time is stored yet. The first call stores one and returns
        // true; later calls keep it and return false. Example: now = 1,000,000 s and Duration =
        // 3600 stores 1,003,600.
        if (key == 0)
        {
            int seconds = (int)((DateTime.UtcNow - utcRefTime).TotalSeconds + limitedItem.Duration);
            PlayerPrefsManager.SetInt("LimitedDealStartTime" + limitedItem.Id, seconds);

            return true;
        }

        return false;
    }

    private void HandleBuyButtonClickEvent(GameObject go)
    {
        IAPManager.Instance.PurchaseItemParentalGate(limitedItem.DiscountPrice);
    }

    /// <summary>
    /// Called by name through the shop menu's BroadcastMessage after a limited deal is bought; only
    /// the item whose deal id matches reacts.
    /// </summary>
    private void OnLimitedItemBought(int id)
    {
        if (limitedItem.Id == id)
        {
            AchievementChecker.CheckAndReportShoppingAchievements();

            // The first UILimitedItem in the grid is hidden only when its own deal id also
            // matches.
            UILimitedItem item = Grid.Grid.GetComponentInChildren<UILimitedItem>();

            if (item && item.limitedItem.Id == id)
            {
                item.gameObject.SetActive(false);

                for (int i = 0; i < item.FillerItems.Count; i++)
                {
                    item.FillerItems[i].SetActive(false);
                }

                Grid.Grid.Reposition();
            }
        }
    }

    private void OnActivateShopComplete()
    {
        IAPManager.Instance.PurchaseItemParentalGate(limitedItem.DiscountPrice);
    }

    /// <summary>
    /// Formats the stored end time minus now as hh:mm:ss, or returns "0:00:00" when no end time is
    /// stored or it has passed. Hours are not capped at 24. Example: 3,725 s remaining gives 1
    /// hour, 2 minutes and 5 seconds, shown as "01:02:05".
    /// </summary>
    private string GetTimeRemaining()
    {
        int key = PlayerPrefsManager.GetInt("LimitedDealStartTime" + limitedItem.Id);
        var utcRefTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        if (key == 0)
        {
            return "0:00:00";
        }

        int seconds = (int)(DateTime.UtcNow - utcRefTime).TotalSeconds;
        int remaining = key - seconds; 

        if (remaining <= 0)
        {
            return "0:00:00";
        }

        int hours = remaining / 3600;
        int minutes = (remaining % 3600) / 60;
        int secondsLeft = (remaining % 3600) % 60;

        string hourLabel = hours >= 10 ? hours.ToString() : "0" + hours.ToString();
        string minuteLabel = minutes >= 10 ? minutes.ToString() : "0" + minutes.ToString();
        string secondsLabel = secondsLeft >= 10 ? secondsLeft.ToString() : "0" + secondsLeft.ToString();

        return hourLabel + ":" + minuteLabel + ":" + secondsLabel;
    }
}
