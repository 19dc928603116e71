/*
 * An item that can be worn in one equip slot, pointing at the prefab EquipSlot spawns. Category
 * and slot are serialized but hidden in the inspector. It has no IAP item, counts as a coin
 * reward, and uses the object's name as its display name.
 */
namespace CYVATRA.Game.Costumes
{
	using elbeRo.Pooling;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Shop.Packages.Unlockables;
	using UnityEngine;

	#pragma warning disable 1591

	public class EquipableItem : AbstractPrizeItem
	{
		[SerializeField]
		private GameObject prefab;

		[HideInInspector]
		[SerializeField]
		private EquipCategory category;

		[HideInInspector]
		[SerializeField]
		private EquipSlotType itemSlot;

		public override IAPItemSettings IapItem
		{
			get
			{
				return null;
			}
		}

		public GameObject Prefab
		{
			get
			{
				return prefab;
			}
		}
		public EquipCategory Category
		{
			get
			{
				return category;
			}
		}
		public EquipSlotType ItemSlot
		{
			get
			{
				return itemSlot;
			}
		}

		public override PrizeRewardType RewardType
		{
			get
			{
				return PrizeRewardType.Coins;
			}
		}
		public override string DisplayName
		{
			get
			{
				return name;
			}
		}
		public override void UnlockByPackage(bool restored)
		{
		}
		public override void UnlockPrizeItem(int amount = 1)
		{
		}
	}
}
