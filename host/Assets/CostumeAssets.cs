using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Rendering;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The costumes the dolphin wears and the accessories they carry, in their plainest working
    /// form: the costume and accessory databases, each costume's prefab (its capsule, its sounds
    /// (silent), a slot of each kind for accessories and a body whose animation has the swim and
    /// bend clips) and the default bubble trail. The shop (ShopAssets) sells some of them, and
    /// asks after costume 5 (the cannon, a prize).
    /// </summary>
    public static class CostumeAssets
    {
        public static void Register()
        {
            using (Engine.Assets())
            {
                var trailPrefab = new GameObject("BubbleTrail");
                trailPrefab.AddComponent<AdvancedTrailRenderer>();
                trailPrefab.AddComponent<ParticleSystem>();
                EquipableItem trail = Item("bubbles", EquipCategory.Trail, EquipSlotType.Body, trailPrefab);
                EquipableItem hat = Item("partyhat", EquipCategory.Hat, EquipSlotType.Hat, new GameObject("PartyHat"));

                FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<CostumeDatabase>().Set("assets", new List<CostumeItem>
                {
                    Costume(0, "Dolphin", 1f, 1f, 1.5f, trail),
                    Costume(1, "Orca", 2f, 1.5f, 2f, trail),
                    Costume(2, "Pirate", 0.5f, 0.5f, 1.5f, trail),
                    Costume(3, "Penguin", 0.4f, 0.6f, 1.2f, trail, UnlockType.Coins, 800),
                    Costume(4, "Golden", 1f, 1f, 1.5f, trail, UnlockType.Coins, 50000),
                    Costume(5, "Cannon", 0.8f, 0.8f, 1.5f, trail, UnlockType.SpecialPrize),
                    // Sold by the store (IAPAssets), in a limited deal, in the starter pack, as a prize.
                    Costume(CostumeId.Albert_28, "Albert", 1.1f, 1.1f, 1.5f, trail, UnlockType.IAP),
                    Costume(11, "Viking", 0.9f, 0.9f, 1.5f, trail, UnlockType.IAP),
                    Costume(12, "Shark", 0.9f, 1f, 1.8f, trail, UnlockType.Exclusive),
                    Costume(13, "Seal", 0.6f, 0.7f, 1.4f, trail, UnlockType.Coins, 1500).Set("canBePrize", true).Set("canBeTemptOffer", true),
                }));
                FrameworkAssets.AddDatabase(ScriptableObject.CreateInstance<EquipableItemDatabase>().Set("assets", new List<EquipableItem> { trail, hat }));
            }
        }

        private static EquipableItem Item(string id, EquipCategory category, EquipSlotType slot, GameObject prefab)
        {
            var item = ScriptableObject.CreateInstance<EquipableItem>()
                .Set("id", id).Set("prefab", prefab).Set("category", category).Set("itemSlot", slot).Set("isVisible", true);
            item.name = id;
            return item;
        }

        /// <summary>
        /// A costume (owned from the start unless it is bought); its prefab's capsule lies along the
        /// body (z) with the given length.
        /// </summary>
        private static CostumeItem Costume(int id, string name, float speed, float airTime, float length, EquipableItem trail, UnlockType unlock = UnlockType.InitiallyOwned, int price = 0)
        {
            var prefab = new GameObject("Costume" + name);
            var capsule = prefab.AddComponent<CapsuleCollider>();
            capsule.direction = 2;
            capsule.radius = 0.6f;
            capsule.height = length;
            var costumeSounds = prefab.AddComponent<DolphinCostume>();
            foreach (string sound in new[] { "laugh", "eatFish", "yawn", "choose", "walkWater", "frontflip" })
                costumeSounds.Set(sound, AudioClip.Create(name.ToLowerInvariant() + "_" + sound, 0, 1, 44100, false));
            var head = new GameObject("Head");
            head.transform.SetParent(prefab.transform, false);
            head.transform.localPosition = new Vector3(0f, 0.5f, length * 0.3f);
            var slots = new List<EquipSlot>();
            foreach (EquipSlotType slot in System.Enum.GetValues(typeof(EquipSlotType)))
            {
                bool onHead = slot == EquipSlotType.Hat || slot == EquipSlotType.Horn || slot == EquipSlotType.Glasses || slot == EquipSlotType.Beard;
                slots.Add(new EquipSlot(slot).Set("container", onHead ? head.transform : prefab.transform));
            }
            prefab.AddComponent<CostumeEquip>().Set("equipSlots", slots);

            var body = new GameObject("Body");
            body.transform.SetParent(prefab.transform, false);
            var animation = body.AddComponent<Animation>();
            foreach (string clip in new[] { "swim", "bend_in", "bend_out", "turn_in", "turn_out", "blink", "yawn", "nod" })
                animation.AddClip(new AnimationClip { name = clip, length = 1f }, name.ToLowerInvariant() + "_" + clip);

            var costume = ScriptableObject.CreateInstance<CostumeItem>()
                .Set("id", "costume" + id).Set("costume", prefab.GetComponent<DolphinCostume>()).Set("costumeId", id)
                .Set("costumeName", name).Set("speed", speed).Set("airTime", airTime).Set("defaultTrail", trail)
                .Set("unlockType", unlock).Set("coinPrice", price).Set("isVisible", true);
            costume.name = name;
            return costume;
        }
    }
}
