using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Level.UI;
using CYVATRA.UI;
using UnityEngine;

namespace CYVATRA.CoinMode.UI
{
    public class CoinModeLevelItem : AbstractLevelItem
    {
        [SerializeField] [VerifyNotNull]
        private UICoinModeTimer timer = null;

        public override void UpdateData()
        {
            // Refreshes the coin level tile: it unlocks coin mode lazily, greys the tile out and
            // disables its sparkle unless it is playable, and refreshes its timer.
            base.UpdateData();

            if (Level)
            {
                // Unlocking happens here each time the tile refreshes, so the world becomes
                // unlocked once its requirement is met and the tile is shown.
                CoinMode.TryUnlockCoinMode();

                cachedGameObject.SetSaturation(CoinMode.IsCoinModeAvailable && Level.IsUnlocked ? 1.0f : 0.0f);

                // Unlike saturation, the sparkle also waits until no unlock is pending.
                var enableSparkle = !Level.IsPendingUnlock && Level.IsUnlocked && CoinMode.IsCoinModeAvailable;
                EnableSparkle(enableSparkle);

                timer.UpdateData();
            }
        }

        /// <summary>
        /// Has no reference in this code; it starts coin mode without a callback.
        /// </summary>
        private void OnClick()
        {
            CoinMode.TryStartCoinMode();
        }
    }
}
