/*
 * A costume package offered after a chosen level, with airtime and speed values and a list of
 * horizontal flip flags. Like MultiPack, it stops being purchasable once its unlocked costume
 * count reaches a threshold. PackageDatabase flags the offer once it has been shown, so it appears
 * only once while the asset stays loaded.
 */
using CYVATRA.Game.Costumes;
using System;
using System.Collections.Generic;
using U = UnityEngine;

namespace CYVATRA.Shop.Packages
{
  [Serializable]
  public sealed class OutfitPack : BasicPackage
  {
    [U.SerializeField]
    private int airTime;
    [U.SerializeField]
    private int speed;
    [U.SerializeField]
    private int hideOnAmountOfCostumesUnlocked;
    /// <summary>
    /// Compared with the finished level's IndexInWorld in PackageDatabase.
    /// </summary>
    [U.SerializeField]
    private int showOnLevelFinished = -1;
    /// <summary>
    /// Defaults to four false entries.
    /// </summary>
    [U.SerializeField]
    private List<bool> flipHorizontally = new List<bool>() { false, false, false, false };
    /// <summary>
    /// Not serialized, so it resets whenever the asset is reloaded.
    /// </summary>
    private bool       offerShownAlready;

    public int AirTime
    {
      get { return this.airTime; }
    }

    public int Speed
    {
      get { return this.speed; }
    }

    public bool OfferShownAlready
    {
      get
      {
        return this.offerShownAlready;
      }
      set
      {
        this.offerShownAlready = value;
      }
    }

    public int ShowOnLevelFinished
    {
      get
      {
        return this.showOnLevelFinished;
      }
    }

    public List<bool> FlipHorizontally
    {
      get{ return this.flipHorizontally; }
    }

    public override bool CanBePurchased
    {
      get
      {
        return base.CanBePurchased && !this.TooManyUnlockedCostumes;
      }
    }

    private bool TooManyUnlockedCostumes
    {
      get
      {
        List<CostumeItem> costumesFromUnlockables = this.GetCostumesFromUnlockables();
        int numUnlockedCostumes = 0;
        for( int i = 0; i < costumesFromUnlockables.Count; i++ )
        {
          if( costumesFromUnlockables[i].IsUnlocked )
          {
            numUnlockedCostumes++;
          }
        }
        // A threshold of 0 makes the pack never purchasable.
        return numUnlockedCostumes >= this.hideOnAmountOfCostumesUnlocked;
      }
    }

    /// <summary>
    /// Unlocking from another package runs the full Buy path.
    /// </summary>
    public override void UnlockByPackage( bool restored )
    {
      this.Buy( restored );
    }
  }
}
