/*
 * Static lookups over the runtime database of equipable items. Each one first fetches the database
 * from RuntimeDatabaseManager and casts the results to EquipableItem. If the database is missing,
 * the list lookups return an empty list, except FindItems, which returns null; the single-item
 * lookups return null.
 */
namespace CYVATRA.Game.Costumes
{
	using elbeRo.Database;
	using System.Collections.Generic;
	using System;

	#pragma warning disable 1591

	public class EquipableItemDatabase : AbstractGenericObjectDatabase<EquipableItem>
	{
		public static List<EquipableItem> GetCategoryItems(EquipCategory category)
		{
			AbstractGenericObjectDatabase<EquipableItem> database;
			if (RuntimeDatabaseManager.TryGetDatabase<EquipableItem>(out database))
			{
				// Example: asking for the Trail category returns every item whose Category is
				// Trail, as a new list.
				return database.FindAll(item => (item as EquipableItem).Category == category).ConvertAll(i => (EquipableItem)i);
			}
			return new List<EquipableItem>();
		}
		public static EquipableItem GetItemByGUID(string guid)
		{
			AbstractGenericObjectDatabase<EquipableItem> database;
			if (RuntimeDatabaseManager.TryGetDatabase<EquipableItem>(out database))
			{
				// Returns the first item whose Id equals the GUID, or null when none matches.
				return database.FindFirst(item => item.Id == guid) as EquipableItem;
			}
			return null;
		}
		public static List<EquipableItem> GetAllItems()
		{
			AbstractGenericObjectDatabase<EquipableItem> database;
			if (RuntimeDatabaseManager.TryGetDatabase<EquipableItem>(out database))
			{
				return database.FindAll(i => true).ConvertAll(i => (EquipableItem)i);
			}
			return new List<EquipableItem>();
		}
		public static EquipableItem FindItem(Predicate<EquipableItem> predicate)
		{
			AbstractGenericObjectDatabase<EquipableItem> database;
			if (RuntimeDatabaseManager.TryGetDatabase<EquipableItem>(out database))
			{
				return database.FindFirst(i => predicate(i as EquipableItem)) as EquipableItem;
			}
			return null;
		}
		public static List<EquipableItem> FindItems(Predicate<EquipableItem> predicate)
		{
			AbstractGenericObjectDatabase<EquipableItem> database;
			if (RuntimeDatabaseManager.TryGetDatabase<EquipableItem>(out database))
			{
				return database.FindAll(i => predicate(i as EquipableItem)).ConvertAll(i => (EquipableItem)i);
			}
			// Returns null rather than an empty list when the database is missing, so callers must
			// null-check.
			return null;
		}
	}
}
