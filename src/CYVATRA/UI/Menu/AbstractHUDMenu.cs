/*
 * Base class for in-game HUD menus that show the local player's score bonuses. While enabled it
 * publishes itself as CurrentHUD, subscribes to the local player's score events and to
 * GamePauseEvent, and binds the left score display to that player. OnDisable dismisses any open
 * bonus message and removes those subscriptions. All bonuses in a combo reuse one pooled message
 * instance, which is dismissed when the combo finishes.
 */
namespace CYVATRA.UI.Menu
{
    using elbeRo.Pooling;
    using elbeRo.Singleton;
    using elbeRo.UI.Window;
    using elbeRo.EventSystems;
    using elbeRo.EventSystems.Events;
    using CYVATRA.Score;
    using CYVATRA.UI.Score;
    using UnityEngine;

    public abstract class AbstractHUDMenu : UIMDSMenu
    {
        public static AbstractHUDMenu CurrentHUD { get; protected set; }

        [SerializeField]
        private Transform poiContainer;
        [SerializeField]
        protected ScoreMessageCYVATRA messagePrefab;
        [SerializeField]
        protected ScoreDisplay leftScoreDisplay;

        protected ScoreMessageCYVATRA currentLeftPlayerMessage;

        public Transform PoiContainer
        {
            get
            {
                return this.poiContainer;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // CurrentHUD is set here but not reset in OnDisable, so it keeps pointing at the last
            // HUD that was enabled.
            AbstractHUDMenu.CurrentHUD = this;
            this.RegisterScoreHandler();

            EventSystem.Instance.AddListener<GamePauseEvent>(HandleGamePaused);
        }

        /// <summary>
        /// Overrides should call this base method so the score and pause listeners are removed.
        /// </summary>
        protected virtual void OnDisable()
        {
            ClearLeftPlayerMessage();
            this.CleanUpScoreHandler();

            EventSystem.Instance.RemoveListener<GamePauseEvent>(HandleGamePaused);
        }

        /// <summary>
        /// Empty hook that subclasses override to react to pause events.
        /// </summary>
        protected virtual void HandleGamePaused(GamePauseEvent e) { }

        protected virtual void RegisterScoreHandler()
        {
            // Every handler added here must be removed in CleanUpScoreHandler, which OnDisable
            // calls.
            ScoreManager.GetScore(LocalPlayer.CurrentPlayerData).OnShowBonus += this.HandleShowBonus;
            ScoreManager.GetScore(LocalPlayer.CurrentPlayerData).OnComboFinished += this.HandleLeftPlayerComboFinished;
            this.leftScoreDisplay.InitializePlayer (LocalPlayer.CurrentPlayerData);
        }

        protected virtual void CleanUpScoreHandler()
        {
            ScoreManager.GetScore(LocalPlayer.CurrentPlayerData).OnShowBonus -= this.HandleShowBonus;
            ScoreManager.GetScore(LocalPlayer.CurrentPlayerData).OnComboFinished -= this.HandleLeftPlayerComboFinished;
        }

        protected virtual void HandleShowBonus( ScoreBonus bonus )
        {
            // Nothing is shown if there is no message prefab or the bonus has ShowMessage false.
            if (this.messagePrefab && bonus.ShowMessage)
            {
                // A pooled copy is parented to this HUD only when no message is held, or the held
                // one was destroyed. Otherwise consecutive bonuses reuse it.
                if (!this.currentLeftPlayerMessage)
                {
                    this.currentLeftPlayerMessage = GameObjectPool.Instantiate (this.messagePrefab.gameObject, base.cachedTransform).GetComponent<ScoreMessageCYVATRA>();
                }
                // Each bonus bounces the message again and refreshes its text, points, combo count
                // and score target.
                this.currentLeftPlayerMessage.Bounce ();
                this.currentLeftPlayerMessage.SetText (bonus.Description);
                this.currentLeftPlayerMessage.SetPoints (bonus.Points);
                this.currentLeftPlayerMessage.SetComboCounter (LocalPlayer.CurrentPlayerData.ScoreData.CurrentCombo);
                this.currentLeftPlayerMessage.SetScoreTarget (LocalPlayer.CurrentPlayerData);
            }
        }

        protected virtual void HandleLeftPlayerComboFinished()
        {
            ClearLeftPlayerMessage();
        }

        protected void ClearLeftPlayerMessage()
        {
            // The field is cleared after Dismiss, so the next bonus takes a fresh instance from
            // the pool.
            if (this.currentLeftPlayerMessage)
            {
                this.currentLeftPlayerMessage.Dismiss();
                this.currentLeftPlayerMessage = null;
            }
        }
    }
}
