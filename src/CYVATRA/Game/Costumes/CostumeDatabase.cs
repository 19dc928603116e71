/*
 * Static lookups over the runtime CostumeItem database. GetCostumeItem returns the first item
 * whose CostumeId matches, so with duplicate ids only one is found; GetAllItems returns a new list
 * of every item. When no such database is registered, they return null and an empty list.
 */
namespace CYVATRA.Game.Costumes
{
    using elbeRo.Database;
    using System.Collections.Generic;

    public class CostumeDatabase : AbstractGenericObjectDatabase<CostumeItem>
    {
        public static CostumeItem GetCostumeItem(int costumeId)
        {
            AbstractGenericObjectDatabase<CostumeItem> database;
            if (RuntimeDatabaseManager.TryGetDatabase<CostumeItem>(out database))
            {
                return database.FindFirst(item => (item as CostumeItem).CostumeId == costumeId) as CostumeItem;
            }

            return null;
        }

        public static List<CostumeItem> GetAllItems()
        {
            AbstractGenericObjectDatabase<CostumeItem> database;
            if (RuntimeDatabaseManager.TryGetDatabase<CostumeItem>(out database))
            {
                return database.FindAll(item => true).ConvertAll(item => item as CostumeItem);
            }

            return new List<CostumeItem>();
        }
    }
}
