/*
 * Shows the current quest's progress in a dialog: its description, the remaining time, a progress
 * bar with one pooled marker per sub-goal plus a main-goal marker, and win or fail messages. Show
 * subscribes to QuestFinished and calls Initialize, which takes the quest from QuestManager,
 * spawns the markers and puts the bar at the last shown progress. When the dialog has finished
 * showing, AnimateProgress tweens CurrentProgress up to the quest's real progress and collects
 * each sub-goal reward as the bar passes it. lastShownProgress is kept between shows, so only new
 * progress is animated. The continue button, which escape and blocker clicks also trigger, removes
 * the listeners and finishes a failed or successful quest.
 */
using System;
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.AssetVerifier;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.Utilities;
using CYVATRA.Game;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Level;
using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.Game.Missions.UI
{
    public class QuestDialog : AbstractDialog<QuestDialog>
    {
        [VerifyNotNull] [SerializeField] UILabel descriptionLabel;
        [VerifyNotNull] [SerializeField] GameObject prizeMarkerPrefab;
        [SerializeField] [VerifyNotNull] GoalMarker mainGoalMarker;
        [SerializeField] [VerifyNotNull] Transform prizeMarkerContainer;
        [VerifyNotNull] [SerializeField] UILabel timerLabel;

        [SerializeField] [VerifyNotNull] UILabel winMessageLabel;
        [SerializeField] [VerifyNotNull] UILabel failedMessageLabel;
        [SerializeField] [VerifyNotNull] GameObject continueButton;

        [VerifyNotNull] [SerializeField] [Header("Progress Bar Settings")] UISprite progressBarSprite;
        [SerializeField] float barOffset = 44;
        [SerializeField] [VerifyNotNull] UISprite progressBarBackground;
        [SerializeField] [VerifyNotNull] UILabel progressLabel;
        [SerializeField] [VerifyNotNull] Transform progressIndicator;
        [SerializeField] GoEaseType easeType;

        [SerializeField] [Header("Effects")] GameObject barFilledFX;
        [SerializeField] AudioObject barFilledSFX;

        List<GoalMarker> prizeMarkerInstances;
        int maxValue = 20;
        QuestRecord quest;
        /// <summary>
        /// Bar fraction shown at the end of the last animation. The value -1 means nothing has been
        /// shown yet, so Initialize takes the quest's current progress as the start and does not
        /// animate it.
        /// </summary>
        float lastShownProgress = -1;
        float currentProgress;

        /// <summary>
        /// Displayed bar fraction, 0 to 1. The tween in AnimateProgress finds this property by its
        /// name string, so renaming it breaks the animation. The setter reads quest, so it needs a
        /// non-null quest.
        /// </summary>
        public float CurrentProgress
        {
            get { return currentProgress; }
            set
            {
                currentProgress = value;

                // Example: a background 400 wide at progress 0.25 puts the indicator at x = 100
                // and the bar sprite at width 144 with the default barOffset of 44. With a
                // TargetValue of 20, the label shows "5".
                float newIndicatorPosition = currentProgress * progressBarBackground.width;

                progressLabel.text = (currentProgress * quest.TargetValue).ToString("n0");

                progressIndicator.transform.localPosition = new Vector3(newIndicatorPosition, 0, 0);
                progressBarSprite.width = Mathf.RoundToInt(newIndicatorPosition + barOffset);
            }
        }

        /// <summary>
        /// Target fraction for the "Animate Progress" context-menu entry.
        /// </summary>
        [Range(0, 1)] [Header("Debug")] [SerializeField] float debugProgress;



        protected override void OnAwake()
        {
            base.OnAwake();
            
            // Assigning onClick replaces any earlier handler. Escape and blocker clicks send
            // OnClick to this button, so they reach HandleContinueButtonClicked too.
            UIEventListener.Get(continueButton).onClick = HandleContinueButtonClicked;
            // The prefab is the template for pooled clones. It is hidden so that only the clones
            // activated in SpawnGoalMarkers appear.
            prizeMarkerPrefab.SetActive(false);

        }

        /// <summary>
        /// When there is no current quest, only onHide runs, so the caller's flow still continues.
        /// onComplete is not called in that case.
        /// </summary>
        public void TryShowQuestProgress(Action onHide = null, Action onComplete = null)
        {
            if (QuestManager.CurrentQuest != null)
            {
                this.Show(onHide, onComplete);
            }
            else
            {
                if(onHide != null) onHide();
            }
        }

        public void TryShowNewQuest(Action onHide = null, Action onComplete = null)
        {
            // In world 1 at level 2 or below, no quest is started or shown, and only onHide runs.
            if (WorldManager.CurrentWorld.WorldId == 1 && LevelManager.CurrentSelectedLevel.LevelId <= 2)
            {
                if(onHide != null) onHide();
            }
            else
            {
                // A fresh quest starts when there is none or the last one failed. Progress is
                // reset to 0 so the new bar animates from empty.
                if (QuestManager.CurrentQuestState == QuestState.NoQuest || QuestManager.CurrentQuestState == QuestState.Failed)
                {
                    QuestManager.StartNewQuest();
                    lastShownProgress = 0;
                }
                this.Show(onHide, onComplete);
            }

        }

        public void Show(Action onHide = null, Action onComplete = null)
        {
            // The listener is added on every Show and removed only by the continue handler.
            EventSystem.Instance.AddListener<QuestFinished>(HandleQuestFinishedEvent);

            if (Initialize())
            {
                // AnimateProgress gets no callback here. The caller's onComplete therefore runs
                // right after the tween starts, not when it ends.
                ShowInternal(onHide, () =>
                {
                    AnimateProgress(quest.ProgressPercentage, debug:false);
                    if (onComplete != null) onComplete();
                });
            }
            else
            {
                Debug.LogError("Could not show quest dialog because initialization failed.");
                if (onHide != null) onHide();
            }
        }
        
        /// <summary>
        /// Refreshes the markers and the state labels but leaves the bar position as it is.
        /// </summary>
        public override void UpdateData()
        {
            for(int i = 0; i < prizeMarkerInstances.Count; i++)
            {
                prizeMarkerInstances[i].UpdateData();
            }
            mainGoalMarker.UpdateData();

            NGUITools.SetActive(failedMessageLabel.gameObject, quest.QuestState == QuestState.Failed);

			NGUITools.SetActive(winMessageLabel.gameObject, quest.QuestState == QuestState.Successful);
			NGUITools.SetActive(timerLabel.gameObject, quest.QuestState != QuestState.Successful);
			timerLabel.color = GetTimerColor();
        }

        bool Initialize()
        {
            // Returns false when there is no current quest. Show then logs an error and calls
            // onHide.
            quest = QuestManager.CurrentQuest;
            if (quest == null) return false;

			// Removed again in HandleContinueButtonClicked. Without that, repeated shows would
			// stack handlers.
			quest.Controller.Timer.OnTimerInterval += HandleTimerUpdate;
			quest.Controller.ReplaceOwnedRewards();

            SpawnGoalMarkers();

            // The start point is also reset when the quest's progress is below what was last
            // shown. Example: last shown 0.6 and a quest at 0.1 means the bar jumps to 0.1 without
            // animating.
            if(lastShownProgress < 0 || quest.ProgressPercentage < lastShownProgress)
                lastShownProgress = quest.ProgressPercentage;

            CurrentProgress = lastShownProgress;

            // Continue stays hidden while there is progress left to animate. AnimateProgress shows
            // it once that is done.
            NGUITools.SetActive(continueButton, quest.ProgressPercentage <= lastShownProgress);
            
			NGUITools.SetActive(failedMessageLabel.gameObject, quest.QuestState == QuestState.Failed);
			NGUITools.SetActive(winMessageLabel.gameObject,    quest.QuestState == QuestState.Successful);
			NGUITools.SetActive(timerLabel.gameObject,         quest.QuestState != QuestState.Successful);

            descriptionLabel.text = quest.GetLocalizedDescription();
			timerLabel.text = quest.Controller.GetRemainingTimeString();
			timerLabel.color = GetTimerColor();
            
            return true;
            
        }

        void SpawnGoalMarkers()
        {
            ClearMarkers();
            
            // Spawn markers
            for (int i = 0; i < quest.QuestGoals.Count; i++)
            {
                // Create new goal marker
                SubGoalRecord subGoal = quest.QuestGoals[i];
                // Places the marker in proportion to the quest target. Example: a sub-goal target
                // of 5 out of 20 on a width of 400 gives x = 100. The float cast keeps the
                // division from truncating.
                float xPosition = (float)subGoal.TargetValue / quest.TargetValue * progressBarBackground.width;

                GameObject marker = GameObjectPool.Instantiate(prizeMarkerPrefab, prizeMarkerContainer);
                marker.SetActive(true);

                marker.transform.localPosition = new Vector3(xPosition, 0, 0);

                // Update goal
                GoalMarker goalMarker = marker.GetComponent<GoalMarker>();
                goalMarker.UpdateData(subGoal, quest);

                prizeMarkerInstances.Add(goalMarker);
            }

            // Prepare main prize marker
            mainGoalMarker.UpdateData(quest.MainGoal, quest);
        }

        /// <summary>
        /// Creates the list on the first call. On later calls it returns every marker instance to
        /// the pool and empties the list.
        /// </summary>
        void ClearMarkers()
        {
            if (prizeMarkerInstances == null)
            {
                prizeMarkerInstances = new List<GoalMarker>();
            }
            else
            {
                for (int i = prizeMarkerInstances.Count - 1; i >= 0; i--)
                {
                    GameObjectPool.ReturnToPool(prizeMarkerInstances[i].gameObject);
                }
                prizeMarkerInstances.Clear();
            }
        }

        /// <summary>
        /// Runs on each tween update. It turns the displayed fraction into rounded units, for
        /// example 0.49 of 20 becomes 10, and tests each sub-goal not yet marked PrizeCollected.
        /// The main goal counts only when the bar is full.
        /// </summary>
        void UpdateSubGoalCompletion()
        {
            for (int i = 0; i < quest.QuestGoals.Count; i++)
            {
                SubGoalRecord goal = quest.QuestGoals[i];
                if (!goal.PrizeCollected && goal.GetIsFinished(Mathf.RoundToInt(CurrentProgress * quest.TargetValue)))
                {
                    CollectGoalReward(goal);
                }
            }

            //Check for main goal
            SubGoalRecord mainGoal = quest.MainGoal;
            if (!mainGoal.PrizeCollected && CurrentProgress >= 1)
            {
                CollectGoalReward(mainGoal);
            }
        }

        void CollectGoalReward(SubGoalRecord subGoalRecord)
        {
            // Goals are matched by reference. The main marker is checked first, then each sub-goal
            // marker.
            if (mainGoalMarker.Goal == subGoalRecord)
            {
                mainGoalMarker.CollectGoalReward();
            }
            else
            {
                for (int i = 0; i < prizeMarkerInstances.Count; i++)
                {
                    if (prizeMarkerInstances[i].Goal == subGoalRecord)
                    {
                        prizeMarkerInstances[i].CollectGoalReward();
                    }
                }
            }
        }

        void AnimateProgress(float targetProgress, Action onComplete = null, bool debug = false)
        {
            // Tweens over 2 seconds only when the target is ahead of what was shown. debug forces
            // the tween, even backwards. Otherwise completion is checked at the current position
            // and continue is shown at once.
            if (targetProgress > lastShownProgress || debug)
            {
                Go.to(this, 2, new GoTweenConfig()
                .setEaseType(easeType)
                .floatProp("CurrentProgress", targetProgress)
                .onUpdate(t =>
                {
                    UpdateSubGoalCompletion();
                })
                .onComplete(t =>
                {
                    // The effect is spawned at the indicator's world position. The new position is
                    // recorded so that the next show starts from here.
                    GameObjectPool.Instantiate(barFilledFX, progressIndicator, progressIndicator.position);
                    AudioManager.Play(barFilledSFX);
                    
                    lastShownProgress = targetProgress;
                    NGUITools.SetActive(continueButton, true);
                    if (onComplete != null) onComplete();

                }));
            }
            else
            {
                UpdateSubGoalCompletion();
                NGUITools.SetActive(continueButton, true);
                if (onComplete != null) onComplete();
            }
        }

		Color GetTimerColor()
		{
			Color timerColor = Color.yellow;
			// The timer is red when the quest failed or 5 minutes or less remain, and yellow
			// otherwise.
			if (quest.QuestState == QuestState.Failed || quest.Controller.GetRemainingTime().TotalMinutes <= 5)
				timerColor = Color.red;
			return timerColor;
		}

        void HandleTimerUpdate()
        {
            timerLabel.text = quest.Controller.GetRemainingTimeString();
			timerLabel.color = GetTimerColor();
        }

        void HandleQuestFinishedEvent(QuestFinished e)
        {
            // Only a failure refreshes the dialog while it is open.
            if (quest.QuestState == QuestState.Failed)
                 UpdateData();
        }
        
		void HandleContinueButtonClicked(GameObject go)
        {
			EventSystem.Instance.RemoveListener<QuestFinished>(HandleQuestFinishedEvent);
			quest.Controller.Timer.OnTimerInterval -= HandleTimerUpdate;

            // Only a failed or successful quest is finished. A quest still in progress stays
            // current for later shows.
            if (quest.QuestState == QuestState.Failed || quest.QuestState == QuestState.Successful)
            {
                QuestManager.FinishCurrentQuest();
            }
            // After this, the CurrentProgress setter and the handlers need Initialize to run again
            // before use.
            quest = null;
            PerformDefaultAction();
        }

        protected override void HandleEscapeEvent()
        {
            // Unity's implicit bool check skips a destroyed button.
            if (continueButton)
            {
                continueButton.SendMessage("OnClick");
            }
        }

        protected override void HandleBlockerClickedEvent(GameObject go)
        {
            if (continueButton)
            {
                continueButton.SendMessage("OnClick");
            }
        }

        [ContextMenu("Animate Progress")]
        void DebugProgress()
        {
            AnimateProgress(debugProgress, debug:true);
        }

        /// <summary>
        /// Refreshes the data and then forces the bar to the quest's real progress, even when that
        /// value was already shown.
        /// </summary>
        public void AnimateDebugProgress()
        {
            UpdateData();
            AnimateProgress(quest.ProgressPercentage, debug:true);
        }
    }
}
