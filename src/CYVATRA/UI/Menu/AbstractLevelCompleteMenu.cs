/*
 * Base class for level-complete screens. On enable it routes every proceed and retry button to
 * abstract handlers that subclasses implement. Retry buttons show only when the finished level
 * allows retries and no costume is being tried out. Navigating back acts as a click on the first
 * proceed button that is active in the hierarchy.
 */
namespace CYVATRA.UI.Menu
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.UI.Window;
    using CYVATRA.Level;
    using CYVATRA.Score;
    using CYVATRA.Shop;
    using UnityEngine;


    public abstract class AbstractLevelCompleteMenu : UIMDSMenu
    {
        [VerifyNotNull, SerializeField]
        protected GameObject[] proceedButtons;
        [VerifyNotNull, SerializeField]
        protected GameObject[] retryButtons;

        protected override void OnEnable()
        {
            base.OnEnable();

            for (int i = 0; i < this.proceedButtons.Length; i++)
            {
                UIEventListener.Get(this.proceedButtons[i]).onClick = this.HandleProceedButtonClickEvent;
            }

            PlayableLevelData level = LevelManager.CurrentLevelResult.Level;
            // Example: CanRetry true but a try-out costume set gives false, which hides every
            // retry button.
            bool showRetryButtons = level.CanRetry && !ShopManager.CurrentTryOutCostume;

            for (int i = 0; i < this.retryButtons.Length; i++)
            {
                NGUITools.SetActive(retryButtons[i], showRetryButtons);
                UIEventListener.Get(this.retryButtons[i]).onClick = this.HandleRetryButtonClickedEvent;
            }
        }

        protected override void HandleNavigateBack(Menu previousMenu)
        {
            for (int i = 0; i < proceedButtons.Length; i++)
            {
                if(proceedButtons[i].activeInHierarchy)
                {
                    // SendMessage reaches the OnClick receiver of the UIEventListener wired in
                    // OnEnable. If no proceed button is active, back does nothing.
                    proceedButtons[i].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
        }

        protected abstract void HandleProceedButtonClickEvent(GameObject go);

        protected abstract void HandleRetryButtonClickedEvent(GameObject go);
    }
}
