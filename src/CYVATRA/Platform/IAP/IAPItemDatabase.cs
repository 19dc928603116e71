/*
 * Static lookups over the runtime IAP item database. Each method asks RuntimeDatabaseManager for
 * the IAPItemSettings database, and when none is registered it returns null or an empty collection
 * instead of searching.
 */
using elbeRo.Database;
using System.Collections.Generic;
using CYVATRA.Platform.IAP.Components;

namespace CYVATRA.Platform.IAP
{
	public sealed class IAPItemDatabase : AbstractGenericObjectDatabase<IAPItemSettings>
	{
		
		#region public static methods

		/// <summary>
		/// Helper function to get the SKU from the database
		/// </summary>
		/// <returns>item related to sku</returns>
		/// <param name="sku">SKU to search.</param>
        public static IAPItemSettings GetIAPItemBySku(string sku)
        {
            AbstractGenericObjectDatabase<IAPItemSettings> db;

            if (RuntimeDatabaseManager.TryGetDatabase<IAPItemSettings>(out db))
            {
                // A linear search: the first item whose Sku equals the argument is returned, so
                // with duplicate SKUs the later items are never found.
                return db.FindFirst((item) => (item as IAPItemSettings).Sku == sku) as IAPItemSettings;
            }

            return null;
        }

        public static string[] GetArrayOfItemSkus()
        {
            List<string> stringList = new List<string>();
            AbstractGenericObjectDatabase<IAPItemSettings> db;

            if (RuntimeDatabaseManager.TryGetDatabase<IAPItemSettings>(out db))
            {
                // Builds the full list of product ids; for example, two items where one has a
                // discount give three SKUs: both Skus plus that item's OriginalPriceSku.
                for(int i = 0; i < db.GetAssetCount(); i++)
                {
                    IAPItemSettings setting = db.GetAssetAt(i) as IAPItemSettings;
                    stringList.Add(setting.Sku);
                    if (setting.HasDiscount)
                    {
                        stringList.Add(setting.OriginalPriceSku);
                    }
                }
            }

            return stringList.ToArray();
        }

        public static List<IAPItemSettings> GetAllItems()
        {
            AbstractGenericObjectDatabase<IAPItemSettings> db;

            if (RuntimeDatabaseManager.TryGetDatabase<IAPItemSettings>(out db))
            {
                // Null entries are filtered out before the cast.
                return db.FindAll((item) => item != null).ConvertAll((item)=>item as IAPItemSettings);
            }

            return new List<IAPItemSettings>();
        }
        public static List<T> GetListOfItemsWithComponent<T>() where T : AbstractIAPItemComponent
		{
			List<T> toReturn = new List<T>();
			AbstractGenericObjectDatabase<IAPItemSettings> db;
			if (RuntimeDatabaseManager.TryGetDatabase<IAPItemSettings>(out db))
			{
				// Items are matched on having some component of type T, and each item adds only
				// its first such component, so an item holding two T components contributes a
				// single entry.
				List<IAPItemSettings> iapItems = db.FindAll((item)=>(item as IAPItemSettings).GetComponent<T>() != null).ConvertAll((item)=> item as IAPItemSettings);
				for(int i = 0; i < iapItems.Count; i++)
				{
					toReturn.Add(iapItems[i].GetComponent<T>());
				}
			}
			return toReturn;
		}
		#endregion

	}
}
