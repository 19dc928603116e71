/*
 * Button that asks the IAP manager to restore purchases and shows the result. Each enable resets
 * it to full alpha, a hidden checkmark and an enabled collider, and subscribes to the restore
 * events; disable unsubscribes. A finished restore while connected dims the button to half alpha,
 * shows the checkmark and disables the collider. A failure restores the look but leaves the
 * collider as it is.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.UI;
using CYVATRA;

namespace CYVATRA.UI
{
    using elbeRo.Singleton;
    using CYVATRA.Level;

    public sealed class UIRestoreTransactionsButton : UIBase
    {
        [SerializeField]
        private GameObject checkmarkSprite;
        
        [SerializeField]
        private UIWidget alphaContainer;

        protected override void OnEnable()
        {
            base.OnEnable();

            alphaContainer.alpha = 1f;
            NGUITools.SetActive(checkmarkSprite, false);
            GetComponent<Collider>().enabled = true;

            CYVATRA.Platform.IAP.IAPManager.Instance.OnPurchaseRestoreFinishedEvent += HandleRestoreFinishedEvent;
            CYVATRA.Platform.IAP.IAPManager.Instance.OnPurchaseRestoreFailedEvent += HandleRestoreFailedEvent;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            CYVATRA.Platform.IAP.IAPManager.Instance.OnPurchaseRestoreFinishedEvent -= HandleRestoreFinishedEvent;
            CYVATRA.Platform.IAP.IAPManager.Instance.OnPurchaseRestoreFailedEvent -= HandleRestoreFailedEvent;
        }

        void HandleRestoreFailedEvent(string error)
        {
            alphaContainer.alpha = 1f;
            NGUITools.SetActive(checkmarkSprite, false);
        }

        void HandleRestoreFinishedEvent()
        {
            // The success state is shown only if the manager is still connected when the event
            // arrives.
            if (CYVATRA.Platform.IAP.IAPManager.Instance.IsConnected)
            {
                alphaContainer.alpha = 0.5f;
                NGUITools.SetActive(checkmarkSprite, true);
                // Disabling the collider blocks further clicks until the next OnEnable enables it
                // again.
                GetComponent<Collider>().enabled = false;
            }
        }

        public void OnClick()
        {
            // Clicks while not connected do nothing. Otherwise IsRestoring is set before the
            // restore request is made.
            if (CYVATRA.Platform.IAP.IAPManager.Instance.IsConnected)
            {
                CYVATRA.Platform.IAP.IAPManager.IsRestoring = true;
                CYVATRA.Platform.IAP.IAPManager.Instance.RestoreTransactions();
            }
        }
    }
}
