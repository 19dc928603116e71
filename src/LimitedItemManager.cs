using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.GameLogic;
using elbeRo.UI.Window;
using UnityEngine;

public sealed class LimitedItemManager : MonoBehaviourSingleton<LimitedItemManager>
{
  [SerializeField]
  private List<ShopLimitedItem> limitedOffers;

  public List<ShopLimitedItem>  LimitedOffers
  {
    get
    {
      return this.limitedOffers;
    }
    set { this.limitedOffers = value; }
  }

  public ShopLimitedItem GetItemById( int limitedItemId)
  {
    // Returns the first offer with this Id in list order, or null.
    for (int i = 0; i < this.limitedOffers.Count; i++)
    {
      if (this.limitedOffers[i].Id == limitedItemId)
      {
        return this.limitedOffers[i];
      }
    }
    return null;
  }

  /// <summary>
  /// Returns the first offer, in list order, that passes IsTimeLeft for 300 and whose costume the
  /// player does not own yet; null if none.
  /// </summary>
  public ShopLimitedItem TryFindExpiringOffer()
  {
    var duration = 300f;
    for (int i = 0; i < this.limitedOffers.Count; i++)
    {
      var limitedItem = this.limitedOffers[i];
      if (limitedItem.IsTimeLeft(duration) && !limitedItem.OwnsCostumeAlready)
      {
        return limitedItem;
      }
    }
    return null;
  }

  /// <summary>
  /// After a level: the first offer tied to its index in the world (in the first world only with
  /// ShowInFirstWorldToo), not owned and never started, is shown on "ShopLimitedBuy", which starts
  /// its countdown; from then on the sales grid lists it until it runs out.
  /// </summary>
  public bool TryShowOffer(CYVATRA.Level.RegularLevelData level, ref string nextMenu)
  {
    for (int i = 0; level && i < this.limitedOffers.Count; i++)
    {
      var offer = this.limitedOffers[i];
      if (offer.ShowOnLevelFinished == level.IndexInWorld && (offer.ShowInFirstWorldToo || level.World.WorldId != 1) && !offer.OwnsCostumeAlready && !offer.IsDealStarted())
      {
        var card = MenuManager.Instance.GetMenu("ShopLimitedBuy").GetComponentInChildren<OfferShopLimitedItem>(true);
        card.SetCostume(offer.Costume);
        card.UpdateLabels(offer);
        nextMenu = "ShopLimitedBuy";
        return card.StartDeal();
      }
    }
    return false;
  }
}
