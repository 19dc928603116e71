/*
 * Stores which item ID is equipped in each slot, in a dictionary that Unity and JSON serialization
 * both persist. Items are looked up again by ID through EquipableItemDatabase whenever they are
 * read.
 */
namespace CYVATRA.Game.Costumes
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	[System.Serializable]
	public class EquipRecord
	{
		[UnityEngine.SerializeField]
		[JsonProperty]
		private Dictionary<EquipSlotType, string> equippedItems = new Dictionary<EquipSlotType, string>();

		[JsonIgnore]
		public bool Initialized
		{
			get
			{
				// Counts keys, not values, so the record stays initialized even after every slot
				// has been removed.
				return equippedItems != null && equippedItems.Count > 0;
			}
		}

		public EquipableItem GetEquippedItem(EquipSlotType slotType)
		{
			if (equippedItems.ContainsKey(slotType))
			{
				// If the stored ID is no longer in the database, the lookup returns null.
				return EquipableItemDatabase.GetItemByGUID(equippedItems[slotType]);
			}
			return null;
		}
		public void EquipItem(EquipableItem item)
		{
			if (item != null)
			{
				// Overwrites whatever item was already in the same slot.
				equippedItems[item.ItemSlot] = item.Id;
			}
		}
		public void RemoveItem(EquipSlotType slotType)
		{
			if (equippedItems.ContainsKey(slotType))
			{
				// Sets the value to null but keeps the key, so Initialized and ToString still list
				// the slot.
				equippedItems[slotType] = null;
			}
		}
		public override string ToString()
		{
			string r = "Equip Record:\n";
			foreach (KeyValuePair<EquipSlotType, string> pair in equippedItems)
			{
				r += string.Format("\t<{0}> : {1}\n", pair.Key, pair.Value);
			}
			return r;
		}
	}
}
