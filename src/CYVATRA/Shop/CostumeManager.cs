/*
 * Tracks the player's selected costume and answers shop questions about costumes. The selected id
 * lives in cloud save, while currentCostume caches the matching CostumeItem. Setting a costume
 * updates both and raises OnCostumeChanged. Visible costumes come from the CostumeShop list in
 * GameSettings, filtered by IsVisible; they feed the bought count and the choice of the next
 * costume to buy.
 */
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.Shop
{
  [ExecuteInEditMode, AddComponentMenu("CYVATRA/Shop/CostumeManager")]
  public static class CostumeManager
  {
    private static CostumeItem currentCostume;

    public static event Action<CostumeItem> OnCostumeChanged;

    public static int NumBoughtCostumes
    {
      get
      {
        var allCostumes = CostumeManager.VisibleCostumes;
        // Counts unlocked costumes that were not owned from the start: three unlocked costumes,
        // one of them initially owned, gives 2.
        return allCostumes.Sum(costume => costume.InitiallyOwned || !costume.IsUnlocked ? 0 : 1);
      }
    }

    public static int SelectedCostumeID
    {
      get
      {
        // Reading prefers the local value and yields 0 when nothing is stored.
        return CloudSave.GetInt("SelectedCostume",
                                (int local, int cloud) => local, 0);
      }
      private set
      {
        CloudSave.SetInt("SelectedCostume", value,
                         (int target, int cloud) => target);
      }
    }

    public static CostumeItem CurrentCostume
    {
      get
      {
        // Loaded from the saved id on first access; after that the cache is used until a new
        // costume is set.
        if (currentCostume == null)
        {
          currentCostume = CostumeDatabase.GetCostumeItem(SelectedCostumeID);
        }
        return currentCostume;
      }
      private set
      {
        currentCostume = value;
        // The id is saved before listeners run, so handlers reading SelectedCostumeID see the new
        // value.
        SelectedCostumeID = currentCostume.CostumeId;

        CostumeManager.OnCostumeChanged?.Invoke(currentCostume);
      }
    }

    private static CostumeItem[] VisibleCostumes
    {
      get
      {
        var costumes = new List<CostumeItem>();
        GameSettings.TryGetList("CostumeShop", out costumes);
        return costumes.Where(c => c.IsVisible).ToArray();
      }
    }

    public static CostumeItem GetNewCostume()
    {
      int coins = LocalPlayer.GetCredits(MoneyType.Coin);
      // Sorted by price, highest first. The result is therefore the dearest coin-bought costume
      // the player can afford and has not unlocked, or null if there is none.
      foreach (var costume in CostumeManager.VisibleCostumes.OrderByDescending(c => c.CoinPrice).ToArray())
      {
        if (costume != null && 
          !costume.UnlockedByIAP && 
          !costume.UnlockedByVideo &&
          !costume.UnlockedExclusive && 
          costume.CoinPrice <= coins && 
          !costume.IsUnlocked)
        {
          return costume;
        }
      }
      return null;
    }

    public static void SetCostume(CostumeItem costume)
    {
      CostumeManager.CurrentCostume = costume;
    }

    public static void SetCostume(int costumeId)
    {
      CostumeManager.SetCostume(CostumeDatabase.GetCostumeItem(costumeId));
    }
  }
}
