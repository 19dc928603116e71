/*
 * Runtime lookups over the registered BasicPackage database, plus the outfit offer after a level.
 * GetPackagesByType and FindPackage go through RuntimeDatabaseManager and return an empty list or
 * null when no database is registered. TryShowOfferForOutfitPacks picks the first outfit pack tied
 * to the finished level that can still be bought. It marks that pack shown and fills the offer
 * menu with it, leaving the caller to switch to that menu.
 */
using System;
using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.UI.Window;
using CYVATRA.Level;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Shop.Packages
{
  public class PackageDatabase : AbstractGenericObjectDatabase<BasicPackage>
  {
    public static List<T> GetPackagesByType<T>() where T : BasicPackage
    {
      List<T> list = new List<T>();
      AbstractGenericObjectDatabase<BasicPackage> abstractGenericObjectDatabase;
      if( RuntimeDatabaseManager.TryGetDatabase<BasicPackage>( out abstractGenericObjectDatabase ) )
      {
        // Filters by runtime type, so subclasses of T are included.
        list.AddRange( abstractGenericObjectDatabase.FindAll( ( IIdAsset p ) => p is T ).ConvertAll<T>( ( IIdAsset p ) => p as T ) );
      }
      return list;
    }
    public static bool TryShowOfferForOutfitPacks( RegularLevelData level, ref string nextMenu )
    {
      // No offer is made while a costume is being tried out.
      if( ShopManager.CurrentTryOutCostume )
      {
        return false;
      }
      List<OutfitPack> packagesByType = PackageDatabase.GetPackagesByType<OutfitPack>();
      for( int i = 0; i < packagesByType.Count; i++ )
      {
        if( level.IndexInWorld == packagesByType[i].ShowOnLevelFinished && packagesByType[i].IsVisible )
        {
          OutfitPack outfitPack = packagesByType[i];
          if( outfitPack.CanBePurchased && !outfitPack.OfferShownAlready )
          {
            // nextMenu changes only when an offer is found; otherwise the caller's value is kept.
            nextMenu = "ShopOutfitBuy";
            outfitPack.OfferShownAlready = true;
            Menu menu = elbeRo.Singleton.MonoBehaviourSingleton<MenuManager>.Instance.GetMenu( nextMenu );
            // If the menu is missing, the offer still counts as shown and true is returned.
            if( menu )
            {
              OfferShopPackItem component = menu.GetComponent<OfferShopPackItem>( true );
              component.UpdatePackageData( outfitPack );
            }
            return true;
          }
        }
      }
      return false;
    }

    public static BasicPackage FindPackage( Predicate<BasicPackage> predicate )
    {
      AbstractGenericObjectDatabase<BasicPackage> abstractGenericObjectDatabase;
      if( RuntimeDatabaseManager.TryGetDatabase<BasicPackage>( out abstractGenericObjectDatabase ) )
      {
        // Returns the first match; entries that are not packages reach the predicate as null.
        return abstractGenericObjectDatabase.FindFirst( ( IIdAsset p ) => predicate( p as BasicPackage ) ) as BasicPackage;
      }
      return null;
    }
  }
}
