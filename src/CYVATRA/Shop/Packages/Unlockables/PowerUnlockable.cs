/*
 * Wraps a power-up so it can be unlocked through the shop and packages. Ownership is read from the
 * power-up's Bought state. The matching IAP entry is found on demand by searching the IAP item
 * database for a power-up component that points at the same power.
 */
using elbeRo.Database;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.PowerUp;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public sealed class PowerUnlockable : AbstractUnlockable
    {
        [SerializeField]
        private PowerUpBase power;

        public PowerUpBase Power { get { return power; } }
        /// <summary>
        /// Only the getter is overridden. Ownership therefore follows power.Bought, and the
        /// serialized unlock data is not consulted.
        /// </summary>
        public override bool IsUnlocked { get { return power.Bought; } }
        public override IAPItemSettings IapItem
        {
            get
            {
                // Runs a fresh database query on every access, so the result is not cached.
                List<PowerUpComponent> powerUpComponent = IAPItemDatabase.GetListOfItemsWithComponent<PowerUpComponent>();
                if (powerUpComponent != null && powerUpComponent.Count > 0)
                {
                    // List.Find returns the first component whose Power matches. Any later
                    // duplicates are ignored.
                    PowerUpComponent powerUpItem = powerUpComponent.Find((PowerUpComponent i) => { return i.Power == Power; });
                    if (powerUpItem != null)
                    {
                        return powerUpItem.Item;
                    }
                    return null;
                }
                return null;
            }
        }

        public override void UnlockByPackage(bool restored)
        {
            // Buys the power whether or not the unlock is a restore.
            power.Buy();
            Debug.Log("Bought power " + power.name + " from package");
        }
    }
}
