/*
 * Holds one slot's container transform and the single item instance spawned in it. Spawning always
 * clears the previous instance first. Trails are applied and removed through the buoyancy
 * component above the container; all other items are pooled objects parented to the container.
 */
namespace CYVATRA.Game.Costumes
{
	using System.Collections.Generic;

	using elbeRo.Extensions;
	using elbeRo.Pooling;
	using CYVATRA.Physics;
	using UnityEngine;

	[System.Serializable]
	public class EquipSlot
	{
		[SerializeField]
		private EquipSlotType slotType;

		[SerializeField]
		private Transform container;

		private GameObject currentEquipInstance;

		public EquipSlot(EquipSlotType type)
		{
			slotType = type;
		}

		public EquipSlotType SlotType
		{
			get
			{
				return slotType;
			}
		}

		public Transform Container
		{
			get
			{
				return container;
			}
		}
		public EquipableItem CurrentItem
		{
			get;
			private set;
		}

		public void SpawnItemInstance(EquipableItem item)
		{
			ClearItemInstance();
			// When any check fails, the slot is simply left empty after the clear above.
			if (item && item.Prefab && item.ItemSlot == SlotType && Container != null)
			{
				if (item.Category == EquipCategory.Trail)
				{
					currentEquipInstance = SpawnTrail(item);
				}
				else
				{
					// The instance is zeroed at the container and takes the prefab's rotation as
					// its local rotation and the container's layer, so it follows the container's
					// rendering.
					currentEquipInstance = GameObjectPool.Instantiate(item.Prefab, Container, Container.position, Quaternion.identity, Vector3.one);
					currentEquipInstance.transform.localPosition = Vector3.zero;
					currentEquipInstance.transform.localRotation = item.Prefab.transform.rotation;
					currentEquipInstance.SetLayer(Container.gameObject.layer, true);
				}

				CurrentItem = item;
			}
		}
		public void ClearItemInstance()
		{
			if (currentEquipInstance != null)
			{
				// Relies on CurrentItem being set whenever an instance exists, to choose between
				// the trail path and the pool path.
				if (CurrentItem.Category == EquipCategory.Trail)
				{
					ClearTrailInstance();
				}
				else
				{
					GameObjectPool.ReturnToPool(currentEquipInstance);
				}
				currentEquipInstance = null;
				CurrentItem = null;
			}
		}

		private GameObject SpawnTrail(EquipableItem item)
		{
			AbstractBuoyancy buoyancy = Container.GetComponentInParent<AbstractBuoyancy>();
			if (buoyancy)
			{
				// Returns null when no buoyancy component is found above the container, and then
				// nothing is spawned for the trail.
				return buoyancy.ApplyTrail(item.Prefab, Container, true);
			}
			return null;
		}
		private void ClearTrailInstance()
		{
			AbstractBuoyancy buoyancy = currentEquipInstance.GetComponentInParent<AbstractBuoyancy>();
			if (buoyancy)
			{
				buoyancy.RemoveTrail();
			}
		}

		public List<EquipSlotType> GetLinkedSlotTypes()
		{
			return LinkedSlotTypes(SlotType);
		}

		/// <summary>
		/// Slots are paired Body with Fin and Hat with Horn. Any other slot returns an empty list,
		/// and each call builds a new list.
		/// </summary>
		public static List<EquipSlotType> LinkedSlotTypes(EquipSlotType slotType)
		{
			List<EquipSlotType> r = new List<EquipSlotType>();
			switch (slotType)
			{
				case EquipSlotType.Body:
					r.Add(EquipSlotType.Fin);
					break;
				case EquipSlotType.Fin:
					r.Add(EquipSlotType.Body);
					break;

				case EquipSlotType.Hat:
					r.Add(EquipSlotType.Horn);
					break;
				case EquipSlotType.Horn:
					r.Add(EquipSlotType.Hat);
					break;
			}
			return r;
		}
	}
}
