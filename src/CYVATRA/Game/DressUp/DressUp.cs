/*
 * Static access to dress-up content. The "viewed" flag lives in cloud save. Items are looked up in
 * the runtime EquipableItem database and filtered to DressUpItem. Per-category ordered lists come
 * from game settings under a key built from the category.
 */
using elbeRo.Database;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using System;
using System.Collections.Generic;

namespace CYVATRA.Game.DressUp
{
    public static class DressUp
    {
        public static bool DressUpViewed
        {
            get
            {
                return CloudSave.GetBool("ViewedDressUpMode", 
                    delegate (bool local, bool cloud)
                    {
                        // Viewed counts as true if either the local or the cloud value is true.
                        return local || cloud;
                    });
            }
            set
            {
                CloudSave.SetBool("ViewedDressUpMode", value, 
                    delegate (bool target, bool cloud)
                    {
                        // The merge returns true whenever the cloud holds true, so assigning false
                        // does not win over a viewed flag stored in the cloud.
                        return target || cloud;
                    });
            }
        }

        public static DressUpItem GetItemByGUID(string guid)
        {
            AbstractGenericObjectDatabase<EquipableItem> dressUpDatabase = null;

            // Returns null when the database is unavailable or no dress-up item has that id.
            if (RuntimeDatabaseManager.TryGetDatabase(out dressUpDatabase))
                return dressUpDatabase.FindFirst(item => item is DressUpItem && item.Id == guid) as DressUpItem;
            else
                return null;
        }

        public static List<DressUpItem> GetItems(Predicate<DressUpItem> predicate)
        {
            var items = new List<DressUpItem>();
            AbstractGenericObjectDatabase<EquipableItem> dressUpDatabase = null;

            // Without the database, the empty list made above is returned.
            if (RuntimeDatabaseManager.TryGetDatabase(out dressUpDatabase))
                items = dressUpDatabase.FindAll(item => item is DressUpItem && predicate(item as DressUpItem))
                    .ConvertAll((i) => (DressUpItem)i);

            return items;
        }

        public static List<DressUpItem> GetOrderedCategoryItems(EquipCategory category)
        {
            var items = new List<DressUpItem>();
            // The key is "DressUp_" followed by the category name.
            GameSettings.TryGetList($"DressUp_{category}", out items);

            return items;
        }

        public static List<DressUpItem> GetPrizeItems()
        {
            // Since CanBePrize excludes unlocked items, only items the player does not yet own are
            // returned.
            return GetItems((DressUpItem i) => i.CanBePrize);
        }

        public static List<DressUpItem> GetAllItems()
        {
            return GetItems((DressUpItem i) => true);
        }

        public static List<DressUpItem> GetOwnedItems()
        {
            return GetItems((DressUpItem i) => i.IsUnlocked);
        }
    }
}
