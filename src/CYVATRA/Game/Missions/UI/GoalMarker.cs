/*
 * Shows one goal of a quest in NGUI: the prize as a pooled 3D preview or an icon, the target
 * value, the amount, and collected or failed markers. UpdateData binds a goal and quest and
 * refreshes every element. CollectGoalReward grants the prize and plays its effect, sound and
 * wobble. The marker owns the preview instance and returns it to the pool when the preview is
 * replaced or the marker is disabled.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Pooling;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Effects;
using UnityEngine;

namespace CYVATRA.Game.Missions.UI
{
    public class GoalMarker : CachedMonoBehaviour
    {
        #region Fields
        [SerializeField]
        [VerifyNotNull]
        private UISprite icon;
        [SerializeField]
        [VerifyNotNull]
        private Transform previewRoot;
        [SerializeField]
        [VerifyNotNull]
        private UISprite collectedIcon;
        [SerializeField]
        [VerifyNotNull]
        private UISprite failedIcon;
        [SerializeField]
        [VerifyNotNull]
        private UISprite progressMarker;
        [SerializeField]
        [VerifyNotNull]
        private UILabel targetLabel;
        [SerializeField]
        [VerifyNotNull]
        private UILabel rewardLabel;
        [Header("Effects")]
        [SerializeField]
        [VerifyNotNull]
        private AudioObject unlockSFX;
        [SerializeField]
        [VerifyNotNull]
        private GameObject defaultUnlockFX;
        [SerializeField]
        private Color lockedColor;
        [SerializeField]
        private Color unlockedColor;
        [SerializeField]
        private Vector3 wobbleStrength;
        [SerializeField]
        private float wobbleTime;
        
        /// <summary>
        /// Pooled preview of the prize now shown. It is paired with reward so the preview is
        /// rebuilt only when the prize changes.
        /// </summary>
        private GameObject rewardPreviewMeshInstance = null;
        private AbstractPrizeItem reward = null;
        #endregion
        #region Properties
        public SubGoalRecord Goal
        {
            get;
            private set;
        }

        public QuestRecord Quest
        {
            get;
            private set;
        }
        #endregion
        #region Unity
        /// <summary>
        /// Clearing reward along with the preview makes the next UpdateData rebuild the preview
        /// rather than assume it still exists.
        /// </summary>
        void OnDisable()
        {
            if (rewardPreviewMeshInstance)
            {
                GameObjectPool.ReturnToPool(rewardPreviewMeshInstance);
                rewardPreviewMeshInstance = null;
            }
            reward = null;
        }
        #endregion

        /// <summary>
        /// Refreshes from the goal and quest stored by the last two-argument call, so that call
        /// must come first.
        /// </summary>
        public void UpdateData()
        {
            UpdateData(Goal, Quest);
        }

        /// <summary>
        /// Target and amount use the n0 format, so 1500 shows with digit grouping and no decimals.
        /// The amount label appears only for amounts above 1. The failed icon appears only when the
        /// prize is uncollected and the quest has Failed.
        /// </summary>
        public void UpdateData(SubGoalRecord goalRecord, QuestRecord questRecord)
        {
            Goal = goalRecord;
            Quest = questRecord;
            targetLabel.text = Goal.TargetValue.ToString("n0");
            UpdatePrizePreview(Goal.Prize);
            if(rewardLabel)
            {
                NGUITools.SetActive(rewardLabel.gameObject, (Goal.PrizeAmount > 1));
                rewardLabel.text = Goal.PrizeAmount.ToString("n0");
            }
            progressMarker.color = Goal.PrizeCollected ? unlockedColor : lockedColor;
            NGUITools.SetActive(collectedIcon.gameObject, Goal.PrizeCollected);
            NGUITools.SetActive(failedIcon.gameObject, (!Goal.PrizeCollected && Quest.QuestState == QuestState.Failed));
        }

        /// <summary>
        /// Collecting the prize also saves the quest. It then spawns the prize's unlock effect or
        /// the default one, plays the sound and shows the granted item, which for a random prize
        /// can differ from the goal's prize. The collected icon appears only when the wobble ends.
        /// </summary>
        public void CollectGoalReward()
        {
            AbstractPrizeItem prize = Goal.CollectPrize();
            var particle = prize.UnlockFX ?? defaultUnlockFX;
            GameObjectPool.Instantiate(particle, previewRoot.transform, previewRoot.transform.position);
            AudioManager.Play(unlockSFX);
            progressMarker.color = Goal.PrizeCollected ? unlockedColor : lockedColor;
            UpdatePrizePreview(prize);
            this.cachedTransform.WobbleOnce(wobbleStrength, wobbleTime, (bool wasKilled) => 
            {
                NGUITools.SetActive(collectedIcon.gameObject, Goal.PrizeCollected);
            });
        }

        /// <summary>
        /// A prize with a UI prefab gets an instance under previewRoot, placed using the prefab's
        /// own position and rotation as local values, and the icon is hidden. Otherwise the icon
        /// shows the prize sprite.
        /// </summary>
        private void UpdatePrizePreview(AbstractPrizeItem newReward)
        {
            if (reward != newReward)
            {
                if (rewardPreviewMeshInstance)
                {
                    GameObjectPool.ReturnToPool(rewardPreviewMeshInstance);
                    rewardPreviewMeshInstance = null;
                }
                if (newReward && newReward.HasUIPrefab)
                {
                    rewardPreviewMeshInstance = GameObjectPool.Instantiate(newReward.PrizeUIPrefab, previewRoot);
                    rewardPreviewMeshInstance.transform.localPosition = newReward.PrizeUIPrefab.transform.position;
                    rewardPreviewMeshInstance.transform.localRotation = newReward.PrizeUIPrefab.transform.rotation;
                    NGUITools.SetActive(icon.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(icon.gameObject, true);
                    icon.ApplySerializedSprite(newReward.PrizeIcon);
                }
                reward = newReward;
            }
        }

        /// <summary>
        /// Editor context-menu entries for trying the wobble on the icon alone or on the whole
        /// marker.
        /// </summary>
        [ContextMenu("Test Wobble Icon")]
        private void TestWobble()
        {
            icon.transform.WobbleOnce(wobbleStrength, wobbleTime);
        }

        [ContextMenu("Test Wobble All")]
        private void TestWobble2()
        {
            this.cachedTransform.WobbleOnce(wobbleStrength, wobbleTime);
        }
    }
}
