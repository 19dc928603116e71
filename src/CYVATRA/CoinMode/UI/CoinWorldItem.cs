/*
 * The coin world's entry in the world list sparkles and shows full color only while the world is
 * unlocked and off cooldown.
 */
using CYVATRA.UI;
using CYVATRA.UI.World;
using UnityEngine;

namespace CYVATRA.CoinMode.UI
{
    public class CoinWorldItem : WorldItem
    {
        public override void UpdateData()
        {
            base.UpdateData();

            // For any other world the cast yields null, and only the base refresh applies.
            var coinWorld = World as CoinModeWorld;

            if (coinWorld)
            {
                var collectAble = CoinMode.IsCoinModeAvailable && coinWorld.IsUnlocked;
                EnableSparkle(collectAble);
                gameObject.SetSaturation(collectAble ? 1.0f : 0.0f);                
            }
        }        
    }
}
