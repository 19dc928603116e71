/*
 * Shows the items of an EquipRecord on an agent's equip slots, keeps the record up to date and
 * saves it, and broadcasts each change as a pooled EquipChangedEvent. InitializeEquip must run
 * first, because GetEquippedItem and the save paths use CurrentEquip without a null check.
 * Equipping an item first clears every slot linked to its slot, so the new item replaces whatever
 * those slots showed. Enabled components listen for EquipChangedEvent and mirror changes sent for
 * the same Player, which keeps several components for one player in step. GenerateRandomEquip
 * builds a new record under the same linked-slot rule.
 */
namespace CYVATRA.Game.Costumes
{
    using elbeRo.EventSystems;
    using elbeRo.Extensions;
    using elbeRo.Pooling;
    using CYVATRA.Events.Costumes;
    using CYVATRA.Game.Dolphin;
    using CYVATRA.Shop;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Controlls showing a <see cref="Costume"/> for <see cref="CYVATRA.GameLogic.PlayerDolphin"/>.
    /// </summary>
    public class CostumeEquip : AgentComponent
    {
        public int CostumeID { get; set; }

        public EquipRecord CurrentEquip { get; private set; }

        /// <summary>
        /// Without an Agent the component stands for the local player; this value is sent in events
        /// and compared in HandleEquipChangedEvent.
        /// </summary>
        private PlayerData Player
        {
            get
            {
                return Agent == null ? LocalPlayer.CurrentPlayerData : this.Agent.Player;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Added on enable and removed on disable, so a disabled component ignores equip
            // changes.
            EventSystem.Instance.AddListener<EquipChangedEvent>(this.HandleEquipChangedEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<EquipChangedEvent>(this.HandleEquipChangedEvent);
        }

        public void InitializeEquip(EquipRecord equip)
        {
            CurrentEquip = equip;
            SpawnAllEquippedItems();
        }

        /// <summary>
        /// Falls back to this component's own transform when the slot is missing or has no
        /// container.
        /// </summary>
        public Transform GetContainerForSlotType(EquipSlotType slotType)
        {
            EquipSlot slot = GetSlot(slotType);
            return slot != null && slot.Container != null ? slot.Container : this.cachedTransform;
        }

        public void SpawnAllEquippedItems()
        {
            if (CurrentEquip != null)
            {
                // Each slot spawns whatever the record holds for its type.
                this.ExecuteForAllEquipSlots(s => s.SpawnItemInstance(CurrentEquip.GetEquippedItem(s.SlotType)));
            }
            else
            {
                Debug.LogError("No equip record initialized for: " + this.name, this);
            }
        }

        public EquipableItem GetEquippedItem(EquipSlotType slotType)
        {
            return CurrentEquip.GetEquippedItem(slotType);
        }

        public bool IsItemEquipped(EquipableItem item)
        {
            // Compares against the item held in the item's own slot, so a null item never counts
            // as equipped.
            return item != null && GetEquippedItem(item.ItemSlot) == item;
        }

        public List<EquipableItem> GetEquippedItems(EquipCategory category)
        {
            List<EquipableItem> result = new List<EquipableItem>();
            // GetCategorySlotTypes builds a fresh list each call; slots with no item are left out
            // of the result.
            List<EquipSlotType> slotsForCategory = CostumeEquip.GetCategorySlotTypes(category);
            if (CurrentEquip != null)
            {
                for (int i = 0; i < slotsForCategory.Count; i++)
                {
                    EquipableItem item = CurrentEquip.GetEquippedItem(slotsForCategory[i]);
                    if (item)
                        result.Add(item);
                }
            }
            else
            {
                Debug.LogError("No equip record initialized for: " + this.name, this);
            }

            return result;
        }

        /// <summary>
        /// Does nothing, and sends no event, when the item is null or no slot of its type exists.
        /// With save false only the shown instances change and the record and stored data stay as
        /// they were, but the event is still sent.
        /// </summary>
        public void EquipItem(EquipableItem item, bool save)
        {
            if (item != null)
            {
                var slot = GetSlot(item.ItemSlot);
                if (slot != null)
                {
                    var linkedSlots = slot.GetLinkedSlotTypes();
                    ExecuteForAllEquipSlots(s =>
                    {
                        // Clearing the linked slots before spawning keeps the item from showing
                        // alongside the items it displaces; with save they also leave the record.
                        if (linkedSlots.Contains(s.SlotType))
                        {
                            s.ClearItemInstance();
                            if (save)
                                CurrentEquip.RemoveItem(s.SlotType);
                        }
                    });
                    slot.SpawnItemInstance(item);
                    if (save)
                    {
                        CurrentEquip.EquipItem(item);
                        SaveEquipData();
                    }

                    // Sent whether or not the change was saved; components for the same Player
                    // receive it in HandleEquipChangedEvent.
                    EventSystem.Instance.SendEvent(ObjectPoolManager.CreateObject<EquipChangedEvent>(e =>
                    {
                        e.SlotType = item.ItemSlot;
                        e.Player = Player;
                        e.Item = item;
                    }));
                }
            }
        }

        /// <summary>
        /// As in EquipItem, the record and stored data change only when save is true, and the event
        /// with a null Item is sent either way.
        /// </summary>
        public void RemoveItem(EquipSlotType slotType, bool save)
        {
            var slot = GetSlot(slotType);
            if (slot != null)
            {
                slot.ClearItemInstance();

                if (save)
                {
                    CurrentEquip.RemoveItem(slotType);

                    if (slotType == EquipSlotType.Body || slotType == EquipSlotType.Fin)
                    {
                        // Emptying a Body or Fin slot puts the player's default trail into the
                        // record; it is not spawned here.
                        CurrentEquip.EquipItem(Player.PlayerCostume.DefaultTrail);
                    }

                    SaveEquipData();
                }

                EventSystem.Instance.SendEvent(ObjectPoolManager.CreateObject<EquipChangedEvent>(e =>
                {
                    e.SlotType = slotType;
                    e.Player = Player;
                    e.Item = null;
                }));
            }
        }

        private EquipSlot GetSlot(EquipSlotType slotType)
        {
            // Returns the first slot of that type, or null.
            return equipSlots.Find(s => s.SlotType == slotType);
        }

        private void SaveEquipData()
        {
            // The record is saved under the current costume from CostumeManager.
            LocalPlayer.SaveEquip(CostumeManager.CurrentCostume, CurrentEquip);
        }

        private void HandleEquipChangedEvent(EquipChangedEvent e)
        {
            // Events for other players are ignored; for this one, linked slots are cleared and the
            // event's item, null after a removal, is spawned in its slot.
            if (e.Player == Player)
            {
                var linkedSlots = EquipSlot.LinkedSlotTypes(e.SlotType);
                ExecuteForAllEquipSlots(s =>
                {
                    if (linkedSlots.Contains(s.SlotType))
                    {
                        s.ClearItemInstance();
                    }
                });

                var slot = GetSlot(e.SlotType);
                if (slot != null)
                {
                    slot.SpawnItemInstance(e.Item);
                }
            }
        }

        private void ExecuteForAllEquipSlots(Action<EquipSlot> action)
        {
            if (action != null)
            {
                for (int i = 0; i < equipSlots.Count; i++)
                {
                    action(equipSlots[i]);
                }
            }
        }

        /// <summary>
        /// Visits slot types in random order and fills a slot only when none of its linked slots
        /// already hold an item, so whichever linked slot comes first wins. Each pick is uniform
        /// among available items for that slot other than the one other holds there, and other must
        /// not be null once any item is checked. A slot with no candidates stays empty.
        /// </summary>
        public static EquipRecord GenerateRandomEquip(EquipRecord other)
        {
            EquipRecord randomEquip = new EquipRecord();

            var types = new List<EquipSlotType>((EquipSlotType[]) Enum.GetValues(typeof(EquipSlotType)));
            types.Shuffle();
            for (int i = 0; i < types.Count; i++)
            {
                bool free = true;
                var linkedSlots = EquipSlot.LinkedSlotTypes(types[i]);
                for (int j = 0; j < linkedSlots.Count; j++)
                {
                    free &= randomEquip.GetEquippedItem(linkedSlots[j]) == null;
                }
                if (free)
                {
                    var available = EquipableItemDatabase.FindItems(item => {
                        var equipableItem = item as EquipableItem;

                        return equipableItem.IsAvailable && equipableItem.ItemSlot == types[i] && equipableItem != other.GetEquippedItem(types[i]);
                    });

                    if (available.Count > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so the index runs
                        // from 0 to Count - 1.
                        randomEquip.EquipItem(available[UnityEngine.Random.Range(0, available.Count)]);
                    }
                }
            }

            return randomEquip;
        }

        public static List<EquipSlotType> GetCategorySlotTypes(EquipCategory category)
        {
            // Hat maps to Hat and Horn, Trail to Body and Fin, and Fun to Beard, Glasses, Neck and
            // Other; any other category gives null.
            switch (category)
            {
                case EquipCategory.Hat:
                    List<EquipSlotType> hatSlots = new List<EquipSlotType>();
                    hatSlots.Add(EquipSlotType.Hat);
                    hatSlots.Add(EquipSlotType.Horn);
                    return hatSlots;
                case EquipCategory.Trail:
                    List<EquipSlotType> trailSlots = new List<EquipSlotType>();
                    trailSlots.Add(EquipSlotType.Body);
                    trailSlots.Add(EquipSlotType.Fin);
                    return trailSlots;
                case EquipCategory.Fun:
                    List<EquipSlotType> funSlots = new List<EquipSlotType>();
                    funSlots.Add(EquipSlotType.Beard);
                    funSlots.Add(EquipSlotType.Glasses);
                    funSlots.Add(EquipSlotType.Neck);
                    funSlots.Add(EquipSlotType.Other);
                    return funSlots;
                default:
                    return null;
            }
        }

        private void OnReturnedToPool()
        {
            // Clears every slot's spawned instance.
            ExecuteForAllEquipSlots(n => n.ClearItemInstance());
        }

        /// <summary>
        /// Serialized slot list behind every lookup; GetSlot and ExecuteForAllEquipSlots go through
        /// it in order.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private List<EquipSlot> equipSlots;

        public void FixEquipSlots()
        {
        }
    }
}
