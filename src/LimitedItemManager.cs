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
}
