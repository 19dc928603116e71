/*
 * Shows one of three containers: an empty one while coin mode is locked, a countdown during the
 * cooldown, and a video prompt when a run is available. Update rewrites the countdown text every
 * frame and switches containers when the cooldown state changes.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using UnityEngine;

namespace CYVATRA.CoinMode.UI
{
    public class UICoinModeTimer : CachedMonoBehaviour
    {
        [VerifyNotNull]
        [SerializeField] private GameObject videoContainer = null;
        [SerializeField] [VerifyNotNull]
        private GameObject timerContainer = null;
        [SerializeField] [VerifyNotNull]
        private GameObject emptyContainer = null;
        [SerializeField] [VerifyNotNull]
        private UILabel timerLabel = null;

        /// <summary>
        /// The last observed "unlocked and cooling down" state, compared against each frame to
        /// detect a change.
        /// </summary>
        private bool timerActive = false;

        protected override void OnEnable()
        {
            base.OnEnable();

            UpdateData();

            timerActive = CoinMode.IsUnlocked && !CoinMode.IsCoinModeAvailable;
        }

        private void Update()
        {
            if (cachedGameObject.activeInHierarchy)
            {
                if (timerActive)
                    timerLabel.text = CoinMode.RemainingTime;

                // Example: when the cooldown runs out, availability turns true and this check
                // turns false. The state differs, so the containers switch from the countdown to
                // the video prompt.
                if (timerActive != (CoinMode.IsUnlocked && !CoinMode.IsCoinModeAvailable))
                {
                    timerActive = CoinMode.IsUnlocked && !CoinMode.IsCoinModeAvailable;

                    UpdateData();
                }
            }
        }

        public void UpdateData()
        {
            // For any unlock and availability state, exactly one of these three conditions is
            // true, so exactly one container is active.
            NGUITools.SetActive(timerContainer, CoinMode.IsUnlocked && !CoinMode.IsCoinModeAvailable);
            NGUITools.SetActive(videoContainer, CoinMode.IsUnlocked && CoinMode.IsCoinModeAvailable);
            NGUITools.SetActive(emptyContainer, !CoinMode.IsUnlocked);
        }
    }
}
