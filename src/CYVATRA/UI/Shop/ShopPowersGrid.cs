/*
 * Builds and maintains the power-up shop grid. FillGrid takes pooled copies of two template
 * objects, one for single power-ups and one for deals, and binds each copy to a power from
 * PowerUpManager. Buy enables purchased power-ups, plays confetti on the matching tile and
 * broadcasts OnBought to the children. Each tile then refreshes or removes itself.
 */
using System.Collections.Generic;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.PowerUp;
using elbeRo.UI.Window;
using UnityEngine;

using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.Legacy;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/UI/Shop Powers Grid")]
    public sealed class ShopPowersGrid : UIGridExtended
    {
        [SerializeField]
        private GameObject gridPowerDealPrefab;

        [SerializeField]
        private GameObject gridPowerPrefab;

        protected override void Awake()
        {
            base.Awake();

            // The templates are deactivated so they never show in the grid. Each copy is activated
            // in InstantiatePowerUp.
            if (gridPowerPrefab)
            {
                NGUITools.SetActive(gridPowerPrefab, false);
            }

            if (gridPowerDealPrefab)
            {
                NGUITools.SetActive(gridPowerDealPrefab, false);
            }
        }

        //--------------------------------------------------------
        //Public
        //--------------------------------------------------------
        public override void FillGrid()
        {
            // Clears existing tiles first, so repeated fills do not duplicate entries.
            Grid.ClearItems<UIGridItem>(false);

            if (!MonoBehaviourSingleton<PowerUpManager>.Instance)
            {
                return;
            }

            List<PowerUpBase> powers = MonoBehaviourSingleton<PowerUpManager>.Instance.PowerUps;

            for (int i = 0; i < powers.Count; ++i)
            {
                PowerUpBase power = powers[i];

                GameObject go = null;

                // Every PowerUpItem gets a tile. Deals are shown only while they are not owned and
                // AllPowersAvailable holds. Other power-up types are skipped.
                if (power is PowerUpItem)
                {
                    go = InstantiatePowerUp<ShopPowerItem, PowerUpItem>(power as PowerUpItem, gridPowerPrefab);
                }
                else if (power is PowerUpDeal)
                {
                    if (MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp(power.Id) || !(power as PowerUpDeal).AllPowersAvailable())
                    {
                        continue;
                    }

                    go = InstantiatePowerUp<ShopPowerBase, PowerUpDeal>(power as PowerUpDeal, gridPowerDealPrefab);
                }
            }

            Grid.Reposition();
        }

        /// <summary>
        /// T picks the tile component, and U picks the power type passed to UpdateValues.
        /// </summary>
        private GameObject InstantiatePowerUp<T, U>(U powerUp, GameObject prefab) where T : ShopPowerBase where U : PowerUpBase
        {
            GameObject go = GameObjectPool.Instantiate(prefab, cachedTransform);
            // Copies the template's local scale, since it is not taken from the pooled instance
            // under this parent.
            go.transform.localScale = prefab.transform.localScale;
            NGUITools.SetActive(go, true);
            T itemBase = go.GetComponent<T>();
            // The tile is filled before its grid links are set, so Initialize and UpdateLabels run
            // without them.
            itemBase.UpdateValues(powerUp);
            itemBase.Grid = this;
            itemBase.grid = this;
            return go;
        }

        internal void Buy(PowerUpBase powerUp)
        {
            if (powerUp is PowerUpItem)
            {
                // Enables the power-up in the manager and then plays confetti on the tile whose
                // power id matches.
                MonoBehaviourSingleton<PowerUpManager>.Instance.EnablePowerUp(powerUp.Id, true);
                ShopPowerItem shopPower = GetItem(powerUp.Id);
                shopPower.ShowConfetti();

                BroadcastMessage("OnBought", powerUp, SendMessageOptions.DontRequireReceiver);
            }
            else if (powerUp is PowerUpDeal)
            {
                PowerUpDeal deal = powerUp as PowerUpDeal;
                if (deal != null)
                {
                    // A deal buys each contained item through the item path, then broadcasts for
                    // the deal itself. For example, a deal of 2 items sends 3 OnBought messages:
                    // one per item, then one for the deal.
                    for (int i = 0; i < deal.Powers.Count; ++i)
                    {
                        PowerUpItem item = deal.Powers[i];
                        Buy(item);
                    }
                    BroadcastMessage("OnBought", powerUp, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Searches the child tiles on each call and returns the first one whose power id matches,
        /// or null if there is none.
        /// </summary>
        public ShopPowerItem GetItem(PowerUpType type)
        {
            ShopPowerItem[] shopPowerItems = GetComponentsInChildren<ShopPowerItem>();

            for (int i = 0, l = shopPowerItems.Length; i < l; ++i)
            {
                ShopPowerItem item = shopPowerItems[i];

                if (item.PowerUp != null && item.PowerUp.Id == type)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
