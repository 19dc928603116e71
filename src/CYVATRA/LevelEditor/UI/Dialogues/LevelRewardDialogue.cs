/*
 * Shows the likes-based coin rewards earned by a player's custom level and previews the reward
 * thresholds still ahead. Show takes one Reward plus a list of further rewards. UpdateData fills
 * the level header, one row per earned like threshold, and up to nextRewardRows.Count upcoming
 * thresholds from Settings.RewardsTable. Pressing OK runs the callback, then after hiding credits
 * the coins and saves the level's like count in player prefs as the last claimed value. It then
 * reopens the dialog with the first remaining reward, so the list is used up one dialog at a time.
 */
using System;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Show;
using CYVATRA.UI.Dialogues;
using UnityEngine;
using UI = UnityEngine.SocialPlatforms;
using CYVATRA.LevelEditor.Tricks;
using System.Collections.Generic;
using System.Linq;
using elbeRo.Legacy.NGUIExtensions.Extension;
using SpilGames.Unity.Helpers.PlayerData;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Level Reward Dialogue")]
    public sealed class LevelRewardDialogue : AbstractDialog<LevelRewardDialogue>
    {
        [SerializeField]
        private GameObject okButton;

        [SerializeField, Header("Level")]
        private UILabel levelNameLabel;
        [SerializeField]
        private UISprite levelSprite;
        [SerializeField]
        private UILabel levelLikes;

        /// <summary>
        /// rewardRows, rewardLikes and rewardAmounts are parallel lists indexed together. The label
        /// lists need at least as many entries as rewardRows for every row that gets shown.
        /// </summary>
        [SerializeField, Header("Rewards")]
        private List<GameObject> rewardRows;
        [SerializeField]
        private List<UILabel> rewardLikes;
        [SerializeField]
        private List<UILabel> rewardAmounts;

        /// <summary>
        /// nextRewardRows, nextLikes and nextAmounts are indexed together in the same way.
        /// nextLabel is shown only when at least one upcoming reward exists.
        /// </summary>
        [SerializeField, Header("Next Rewards")]
        private GameObject nextLabel;
        [SerializeField]
        private List<GameObject> nextRewardRows;
        [SerializeField]
        private List<UILabel> nextLikes;
        [SerializeField]
        private List<UILabel> nextAmounts;

        private Reward rewardData;
        private SaveData levelData;
        private System.Action onOKButtonClicked;
        /// <summary>
        /// This is the caller's list, not a copy. Each follow-up dialog removes its entry from the
        /// front of this same list.
        /// </summary>
        private List<Reward> remainingRewards;

        private bool hideMenu = true;

        public override bool HideCurrentMenu
        {
            get { return hideMenu; }
            set { hideMenu = value; }
        }

        protected override void OnAwake()
        {
            // Let the base class do it's job.
            base.OnAwake();

            // Setup buttons.
            if (okButton) { UIEventListener.Get(okButton).onClick = HandleOKButtonClickEvent; }
        }

        public void Show(Reward rewardData, List<Reward> remainingRewards, System.Action onOKButton = null, bool hideMenu = true, System.Action onHide = null, System.Action onCompleted = null)
        {
            this.hideMenu = hideMenu;
            this.rewardData = rewardData;
            this.remainingRewards = remainingRewards;
            // The level shown comes from the reward, so rewardData is read here without a null
            // check.
            this.levelData = rewardData.Level;
            this.onOKButtonClicked = onOKButton;

            this.ShowInternal(onHide, onCompleted);
        }



        public override void UpdateData()
        {
            UpdateRewardedLevelData();
            UpdateRewardsData();
        }

        private void UpdateRewardedLevelData()
        {
            if (levelData != null)
            {
                if (levelNameLabel != null)
                {
                    levelNameLabel.text = levelData.Id;
                }

                if (levelSprite != null)
                {
                    TrickData mostUsedTrick = Settings.GetTrickItemByID(levelData.MostUsedTrickId);
                    UISpriteExtension.ApplySerializedSprite(levelSprite, mostUsedTrick.Image, true, false);
                }

                if (levelLikes != null)
                {
                    levelLikes.text = levelData.Likes.ToString();
                }
            }
        }

        private void UpdateRewardsData()
        {
            for(int i = 0; i < rewardRows.Count; i++)
            {
                // ElementAtOrDefault yields 0 past the end of Likes. Rows beyond the earned
                // thresholds, and thresholds of 0 or less, are therefore hidden.
                int like = rewardData.Likes.ElementAtOrDefault(i);

                if (like > 0)
                {
                    rewardLikes[i].text = rewardData.Likes[i].ToString();
                    rewardAmounts[i].text = rewardData.RewardAmount[i].ToString();
                }
                NGUITools.SetActive(rewardRows[i], like > 0);
            }

            //Show next reward
            Dictionary<int, int> rewardsTable = Settings.RewardsTable;
            Dictionary<int, int> nextRewards = new Dictionary<int, int>();

            // The key is built from the level id and matches the one written after OK. The value
            // is -1 when nothing has been claimed, so every table threshold counts as above it.
            int lastClaimed = PlayerPrefsManager.GetInt("LevelEditor.Reward.Level." + levelData.Id, -1);

            // Collects thresholds that are neither in this reward nor at or below the last claimed
            // like count. Example: table {10:5, 50:20, 100:50}, Likes [10], last claimed 10 yields
            // {50:20, 100:50}.
            for (int i = 0; i < rewardsTable.Count; i++)
            {
                //Get all the remaining rewards
                if (!rewardData.Likes.Contains(rewardsTable.ElementAt(i).Key) &&
                    rewardsTable.ElementAt(i).Key > lastClaimed)
                {
                    nextRewards.Add(rewardsTable.ElementAt(i).Key, rewardsTable.ElementAt(i).Value);
                }
            }

            if (nextRewards.Count > 0)
            {
                for (int i = 0; i < nextRewardRows.Count; i++)
                {
                    var reward = nextRewards.ElementAtOrDefault(i);
                    // A default pair (0, 0) marks that the index ran past the end of nextRewards,
                    // and the row is hidden. A real entry with key 0 and value 0 would also be
                    // hidden.
                    if (reward.Equals(default(KeyValuePair<int, int>)))
                    {
                        NGUITools.SetActive(nextRewardRows[i], false);
                    }
                    else
                    {
                        NGUITools.SetActive(nextRewardRows[i], true);
                        nextLikes[i].text = reward.Key.ToString();
                        nextAmounts[i].text = reward.Value.ToString();
                    }
                }

                NGUITools.SetActive(nextLabel, true);
            }
            else
            {
                for (int i = 0; i < nextRewardRows.Count; i++)
                {
                    NGUITools.SetActive(nextRewardRows[i], false);
                }

                NGUITools.SetActive(nextLabel, false);
            }
        }

        void HandleOKButtonClickEvent(GameObject go)
        {
            // The OK callback runs before hiding. The crediting and the follow-up dialog wait
            // until the hide completes.
            if (onOKButtonClicked != null) { onOKButtonClicked(); }
            this.Hide(() =>
            { 
                //Add coins
                for (int i = 0; i < rewardData.RewardAmount.Count; i++)
                {
                    // Each amount in RewardAmount is credited as coins. The level's current like
                    // count is then stored as the last claimed value that UpdateRewardsData reads
                    // back.
                    LocalPlayer.AddCredits(rewardData.RewardAmount[i], MoneyType.Coin, PlayerDataUpdateReasons.BonusFeatures, "User Level Vote Reward");

                    //Save to playerrefs so the player doesnt get the same reward multiple times
                    PlayerPrefsManager.SetInt("LevelEditor.Reward.Level." + levelData.Id, levelData.Likes);
                }

                //Show next dialog if there was another reward for the level.
                if (remainingRewards.Count > 0)
                {
                    // Takes the first remaining reward off the list and opens this dialog again
                    // with the shortened list, no OK callback and hideMenu false.
                    Reward newReward = remainingRewards[0];
                    remainingRewards.RemoveAt(0);
                    Instance.Show(newReward, remainingRewards, null, false);
                }
            });
        }

        /// <summary>
        /// Empty, so the default action does nothing and the dialog closes only through the OK
        /// button.
        /// </summary>
        protected override void PerformDefaultAction()
        {

        }
    }
}
