/*
 * Pooled event describing an equip change; CostumeEquip sets slot, player and item on every send,
 * and a null Item means the slot was emptied.
 */
namespace CYVATRA.Events.Costumes
{
    using CYVATRA.Game;
    using CYVATRA.Game.Costumes;

    public class EquipChangedEvent : GameEvent
    {
        public EquipChangedEvent()
        {
        }

        public EquipSlotType SlotType { get; set; }

        public PlayerData Player { get; set; }

        public EquipableItem Item { get; set; }
    }
}
