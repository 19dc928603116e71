/*
 * A package that, besides its unlockables, may grant bonus coins. It stops being purchasable once
 * enough of its costumes are already unlocked. A new purchase adds the coins under the store
 * item's SKU, while a restore only re-unlocks the contents. When the pack sits inside another
 * package, unlocking it runs the same purchase path.
 */
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.UI.Window;
using CYVATRA.Game.Costumes;
using CYVATRA.Platform.IAP;
using CYVATRA.UI;
using SpilGames.Unity.Helpers;
using U = UnityEngine;

namespace CYVATRA.Shop.Packages
{
  public sealed class MultiPack : BasicPackage
  {
    [U.SerializeField]
    private int bonusCoins;
    [U.SerializeField]
    private int hideOnAmountOfCostumesUnlocked;

    public int BonusCoins
    {
      get
      {
        return this.bonusCoins;
      }
    }

    public override string AdditionalDescription
    {
      get
      {
        // With bonus coins set, the description shows the coin amount instead of the localized
        // text.
        if( bonusCoins > 0 )
        {
          return "[COIN] " + bonusCoins.IntToStringCulture();
        }
        return base.AdditionalDescription;
      }
    }

    public override bool CanBePurchased
    {
      get
      {
        return base.CanBePurchased && !TooManyUnlockedCostumes;
      }
    }

    private bool TooManyUnlockedCostumes
    {
      get
      {
        List<CostumeItem> costumesFromUnlockables = GetCostumesFromUnlockables();
        int numUnlockedCostumes = 0;
        for( int i = 0; i < costumesFromUnlockables.Count; i++ )
        {
          if( costumesFromUnlockables[i].IsUnlocked )
          {
            numUnlockedCostumes++;
          }
        }
        // With a threshold of 2, a pack holding three costumes, two of them unlocked, is no longer
        // purchasable; a threshold of 0 always blocks it.
        return numUnlockedCostumes >= hideOnAmountOfCostumesUnlocked;
      }
    }

    public override void Buy( bool restored )
    {
      base.Buy( restored );

      // Coins are granted only on a new purchase, so restoring purchases does not pay them out
      // again.
      if( !restored )
      {
        LocalPlayer.AddCredits( this.BonusCoins, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.IAP, this.IapItem.Sku );
      }
    }

    /// <summary>
    /// Counts every kind of unlockable, not only costumes.
    /// </summary>
    public int GetNumberOfOwnedUnlockables()
    {
      int result = 0;
      for( int i = 0; i < this.Unlockables.Count; ++i )
      {
        if( this.Unlockables[i].IsUnlocked )
          result++;
      }
      return result;
    }

    public override void UnlockByPackage( bool restored )
    {
      this.Buy( restored );
    }
  }
}
