using System.Collections.Generic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.PowerUp;
using CYVATRA.PowerUps;
using elbeRo.Legacy.NGUIExtensions.Base;
using Host.Scenes;
using Host.Scenes.MainMenu;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The power-ups (PowerUpManager, in the first scene and kept from then on): the double jump
    /// (offered after 1 or 2 shows below three stars) and the parachute (after 3 or 4), each with
    /// two free uses a day, and the deal of both. Each is sold by the store's product of its sku
    /// (IAPAssets), which grants the manager's own power-up. The parachute is a backpack put on the
    /// dolphin's "Attach_Parachute"; it opens above y 58 while falling and lets the dolphin fall at
    /// 4 at most.
    /// </summary>
    public static class PowerUpAssets
    {
        public static void Build()
        {
            PowerUpManager manager = SceneSetup.Create<PowerUpManager>("PowerUpManager");
            DoubleJump doubleJump = Item<DoubleJump>(manager, PowerUpType.DoubleJump, IAPAssets.DoubleJump, 1, 2)
                .Set("usedEffect", ShopPart.Effect("DoubleJumpUsed"));
            Parachute parachute = Item<Parachute>(manager, PowerUpType.Parachute, IAPAssets.Parachute, 3, 4)
                .Set("backpack", Backpack());
            PowerUpDeal deal = Power<PowerUpDeal>(manager, PowerUpType.DealDoubleJumpAndParachute, IAPAssets.PowerUpDeal);
            deal.Powers = new List<PowerUpItem> { doubleJump, parachute };
            manager.Set("powerUps", new List<PowerUpBase> { doubleJump, parachute, deal });
        }

        private static T Item<T>(PowerUpManager manager, PowerUpType id, string sku, params int[] failedShows) where T : PowerUpItem
        {
            T item = Power<T>(manager, id, sku);
            item.ShowOnLevelFailed = new List<int>(failedShows);
            item.Icon = new SerializedSprite { spriteName = "power_" + id };
            item.IconDotted = item.Icon;
            return item;
        }

        private static T Power<T>(PowerUpManager manager, PowerUpType id, string sku) where T : PowerUpBase
        {
            T power = SceneSetup.Create<T>(id.ToString(), manager.transform);
            power.Id = id;
            power.Name = "PowerUp." + id;
            power.Description = "PowerUp." + id + ".Text";
            power.Image = new SerializedSprite { spriteName = "power_" + id };
            IAPItemSettings product = IAPItemDatabase.GetIAPItemBySku(sku);
            product.GetComponent<PowerUpComponent>().Set("power", power);
            return power.Set("iapItem", product);
        }

        /// <summary>The parachute's backpack: the folded parachute that ParachuteController opens.</summary>
        private static GameObject Backpack()
        {
            using (Engine.Assets())
            {
                ParachuteController backpack = SceneSetup.Create<ParachuteController>("Backpack");
                GameObject parachute = new GameObject("Parachute");
                parachute.transform.SetParent(backpack.transform, false);
                return backpack.Set("parachute", parachute).Set("fallSpeedModifier", 4f).gameObject;
            }
        }
    }
}
