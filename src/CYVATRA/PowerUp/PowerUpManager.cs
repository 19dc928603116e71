using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Platform;
using CYVATRA.Events;
using elbeRo.EventSystems;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.UI.Window;
using System.Linq;
using CYVATRA.UI.Shop;

namespace CYVATRA.PowerUp
{
    /// <summary>
    /// Manager for PowerUps
    /// </summary>
    [AddComponentMenu("CYVATRA/General/PowerUpManager")]
    public sealed class PowerUpManager : MonoBehaviourSingleton<PowerUpManager>
    {

        #region Members and Properties

        [SerializeField]
        private List<PowerUpBase> powerUps;

        [SerializeField]
        private int freePromotion = 4;

        public List<PowerUpBase> PowerUps
        {
            get { return powerUps; }
        }

        public bool AllPowerUpsBought
        {
            get
            {
                // Every entry counts, not only PowerUpItem ones. An empty list gives true.
                for (int i = 0; i < powerUps.Count; i++ )
                {
                    if (!OwnsPowerUp(powerUps[i].Id))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int FreePromotion
        {
            get { return freePromotion; }
            set { freePromotion = value; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Returns a PowerUp by ID
        /// </summary>
        /// <param name="powerUp"></param>
        /// <returns></returns>
        public PowerUpBase GetPowerUp(PowerUpType powerUp)
        {
            for (int i = 0; i < powerUps.Count; i++)
            {
                if (powerUps[i].Id == powerUp)
                {
                    return powerUps[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the list of all availabe PowerUps
        /// </summary>
        /// <returns></returns>
        public List<PowerUpBase> GetAllPowerUps()
        {
            return powerUps;
        }

        /// <summary>
        /// Loops the list of all PowerUps to return the one that fits the current failed count best.
        /// </summary>
        /// <returns></returns>
        public PowerUpItem GetPowerUpByLevelFailed(int failed)
        {
            PowerUpItem returnPowerUp = null;
            for (int i = 0; i < powerUps.Count; ++i)
            {
                PowerUpItem p = powerUps[i] as PowerUpItem;
                // List order is priority. The first PowerUpItem whose ShowOnLevelFailed holds this
                // count wins even if it is owned, and later matches are not checked.
                if ((p != null) && p.ShowOnLevelFailed.Contains(failed))
                {
                    returnPowerUp = p;
                    break;
                }
            }

            if (returnPowerUp == null)
            {
                return null;
            }

            if (OwnsPowerUp(returnPowerUp.Id))
            {
                // An owned match is replaced by the first unowned item, which is null when
                // everything is owned. No match at all also gives null.
                returnPowerUp = GetFallBackPowerUp();
            }

            return returnPowerUp;
        }

        /// <summary>
        /// Returns the first unowned powerup. If none could be found null is returned.
        /// </summary>
        /// <returns>The first not owned powerup. If none can be found null.</returns>
        public PowerUpItem GetFallBackPowerUp()
        {
            PowerUpItem returnPowerUp = null;
            for (int i = 0; i < powerUps.Count; ++i)
            {
                PowerUpItem p = powerUps[i] as PowerUpItem;
                // Entries that are not PowerUpItem are never returned.
                if ((p != null) && !OwnsPowerUp(p.Id))
                {
                    returnPowerUp = p;
                    break;
                }
            }

            if (returnPowerUp == null)
            {
                Debug.LogError("All PowerUps have been bought. There is no fallback. Make sure to check if there are PowerUps available before querying for a PowerUp offer to display");
            }

            return returnPowerUp;
        }

        /// <summary>
        /// Returns if a PowerUp is enabled, that means it was bought and activated by the user
        /// </summary>
        /// <param name="id">ID of the PowerUp</param>
        /// <returns>true if enabled</returns>
        public bool PowerUpEnabled(PowerUpType id)
        {
            // Keys are built from the enum name, so renaming a PowerUpType member loses its stored
            // enabled state. The same holds for the HasPowerUp keys.
            return elbeRo.Platform.PlayerPrefsManager.GetBool("PowerUpEnabled"+id);
        }

        /// <summary>
        /// Sets or resets the enabled state of a PowerUp. If a PowerUp is enabled PowerUpActivatedEvent will be broadcasted, otherweise PowerUpDeactivatedEvent
        /// </summary>
        /// <param name="id">ID of the PowerUp</param>
        /// <param name="enabled"></param>
        public void EnablePowerUp(PowerUpType id, bool enabled)
        {
            PowerUpBase powerUp = GetPowerUp(id);
            if (powerUp != null)
            {
                // The flag is stored before the event, so listeners reading PowerUpEnabled see the
                // new value. An id not in powerUps stores nothing and sends no event.
                elbeRo.Platform.PlayerPrefsManager.SetBool("PowerUpEnabled" + id, enabled);
                if (enabled)
                {
                    EventSystem.Instance.SendEvent((PowerUpActivated evt) => evt.PowerUp = powerUp);
                }
                else
                {
                    EventSystem.Instance.SendEvent((PowerUpDeactivated evt) => evt.PowerUp = powerUp);
                }
            }
        }

        /// <summary>
        /// Wheter or not a player has bought a PowerUp
        /// </summary>
        /// <param name="id">ID of the PowerUp</param>
        /// <returns>true if bought</returns>
        public bool OwnsPowerUp(PowerUpType id)
        {
            // Owned if either the local or the cloud copy says so; false when neither has the key.
            return CloudSave.GetBool("HasPowerUp" + id, (local, cloud) => local || cloud, false);
        }

        /// <summary>
        /// Wheter the Powerup was temporarily activated by a free use.
        /// Returns always false for PowerUpDeals
        /// </summary>
        /// <param name="id">ID of the PowerUp</param>
        /// <returns></returns>
        public bool IsTemporarilyActive(PowerUpType id)
        {
            PowerUpItem powerUp = GetPowerUp(id) as PowerUpItem;
            return (powerUp != null) && powerUp.TemporarilyActive;
        }

        /// <summary>
        /// Convenience method to check if a PowerUp is bought by the user and activated or temporarily activated
        /// </summary>
        /// <param name="id">ID of PowerUp</param>
        /// <returns>true if bought AND enabled OR temporarily actiavted</returns>
        public bool IsPowerUpActive(PowerUpType id)
        {
            // A free use counts as active even when the power-up is not owned.
            return (OwnsPowerUp(id) && PowerUpEnabled(id)) || IsTemporarilyActive(id);
        }

        /// <summary>
        /// Buys a PowerUp. GetPowerUp() is called first, the according PowerUp's Buy  is called subsequently.
        /// </summary>
        /// <param name="id">ID of PowerUp</param>
        public void BuyPowerUp(PowerUpType id)
        {
            PowerUpBase powerUp = GetPowerUp(id);
            // The id must be in powerUps. GetPowerUp returns null otherwise, and this call then
            // throws NullReferenceException.
            powerUp.Buy();
        }

        /// <summary>
        /// Deactivates all temporarily activated PowerUp. Should be called when the run is finished.
        /// </summary>
        public void DisableAllTemporarilyActivePowerUps()
        {
            List<PowerUpBase> powerUps = GetAllPowerUps();
            for (int i = 0; i < powerUps.Count; i++)
            {
                PowerUpItem powerUp = powerUps[i] as PowerUpItem;
                if (powerUp != null)
                {
                    powerUp.DeactivateTemporaryPowerUp();
                }
            }
        }

        public void CheckAndUpdateAllDeals(PowerUpType powerUp)
        {
            for (int i = 0; i < powerUps.Count; i++)
            {
                PowerUpDeal deal = powerUps[i] as PowerUpDeal;
                if (deal != null)
                {
                    for (int k = 0; k < deal.Powers.Count; k++)
                    {
                        PowerUpItem item = deal.Powers[k];
                        // Every deal containing the bought id is taken out of the shop, not only
                        // the first.
                        if (item.Id == powerUp)
                        {
                            DisableDealInShop(deal);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Functions

        private void DisableDealInShop(PowerUpDeal deal)
        {
            // Only the shop's UI entries are removed; the deal stays in powerUps. If the Shop menu
            // is not found, nothing changes.
            Menu shop = MenuManager.Instance.GetMenu("Shop");
            if (shop != null)
            {
                // Without includeInactive, entries under inactive objects are not found and stay
                // in the shop.
                ShopPowerBase[] powers = shop.GetComponentsInChildren<ShopPowerBase>();
                if (powers != null)
                {
                    for (int i = 0; i < powers.Length; i++)
                    {
                        ShopPowerBase shopPower = powers[i];
                        if (shopPower.PowerUp == deal)
                        {
                            
                            // The entry is pooled, not destroyed. The grid is repositioned right
                            // after, so the remaining entries close the gap.
                            elbeRo.Pooling.GameObjectPool.ReturnToPool(shopPower.gameObject);
                            ShopPowersGrid powersGrid = shop.GetComponentInChildren<ShopPowersGrid>();
                            if (powersGrid != null)
                            {
                                powersGrid.Grid.Reposition();
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
