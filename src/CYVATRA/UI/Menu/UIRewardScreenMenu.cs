/*
 * Reward screen that shows a localized thank-you and reward message with a coin amount, and adds
 * that many coins to the player once. UpdateData runs on every enable, and the rewardGranted flag
 * limits the grant to one time. The back button navigates back through MenuManager.
 */
using elbeRo.UI.Window;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.Localization;
using CYVATRA.GameLogic;

namespace CYVATRA.UI.Menu
{
    public sealed class UIRewardScreenMenu : UIMDSMenu
    {
        #region Editor

        [SerializeField]
        UILabel messageLabel;

        [SerializeField]
        UILabel finishedCoinsLabel;

        [SerializeField]
        [TextArea(1,2)]
        string thankYouLocaId;

        [TextArea(1,2)]
        [SerializeField]
        string rewardLocaId;

        [SerializeField]
        GameObject backButton;

        #endregion

        #region AbstractMenu

        protected override void Awake()
        {
            base.Awake();

            if(backButton)
                UIEventListener.Get(backButton).onClick = HandleBackButtonClickedEvent;

        }

        /// <summary>
        /// Coins are granted the first time this menu is enabled; showing it again only refreshes
        /// the labels.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            UpdateData();
        }

        #endregion 


        #region Private Methods        

        /// <summary>
        /// A plain per-instance field that is not serialized, so a newly created instance of this
        /// menu grants again.
        /// </summary>
        bool rewardGranted;

        private void UpdateData()
        {
            // The labels are set before the early return so they are current even when no coins
            // are added.
            messageLabel.text = Localizer.Get(thankYouLocaId) + "\n" + Localizer.Get(rewardLocaId);            
            finishedCoinsLabel.text = "+ " + GameSettings.FacebookButtonCoins.IntToStringCulture();

            if (rewardGranted)
                return;
            rewardGranted = true;
            // Records the grant as coins with the reward-ads update reason, using the same amount
            // shown in the label.
            LocalPlayer.AddCredits(GameSettings.FacebookButtonCoins, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.RewardAds, "Facebook Reward");
        }

        private void HandleBackButtonClickedEvent(GameObject go)
        {
            MenuManager.Instance.NavigateBack();
        }
        #endregion
    }
}
