/*
 * Lists the player's own levels in the grid. FillGrid clears the previous level and empty-slot
 * buttons, hides the create button, and starts a User load through the base class, which uses the
 * cache or the server. On success, HandleLoadingFinished caches fresh data and calls
 * FillLevelList. FillLevelList merges the unsubmitted local .cyvatra files with the loaded levels,
 * then adds empty slots for the remaining local capacity and the create button. After that, fresh
 * server data is checked for like-threshold rewards. On failure only the local files are listed
 * before the base class shows its error dialogue.
 */
namespace CYVATRA.LevelEditor.UI.Listings
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.Extensions;
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using elbeRo.Pooling;
    using elbeRo.Singleton;
    using elbeRo.UI.Transition;
    using CYVATRA.LevelEditor.CloudStorage;
    using CYVATRA.LevelEditor.UI.Buttons;
    using CYVATRA.LevelEditor.UI.Dialogues;
    using System;
    using System.IO;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Time cache is 30 minutes.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Listings/User Levels")]
    public sealed class UserLevels : AbstractLevelList
    {
        /// <summary>
        /// The prefab for empty place.
        /// </summary>
        [SerializeField]
        private GameObject slotPrefab;

        /// <summary>
        /// A button to create new levels.
        /// </summary>
        [SerializeField]
        private CreateLevelButton createButton;

        /// <summary>
        /// This function is called when the script instance is being loaded.
        /// </summary>
        protected override void Awake()
        {
            // The base Awake hides the level and rate-us templates. The slot template is hidden
            // here the same way; FillLevelList activates each clone individually.
            base.Awake();

            if (this.slotPrefab)
            {
                NGUITools.SetActive(this.slotPrefab, false);
            }
        }

        /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if (this.createButton)
            {
                // The create button stays hidden while enabled but not yet filled. FillLevelList
                // shows it again once the new list is built.
                NGUITools.SetActive(this.createButton.gameObject, false);
            }
        }

        /// <summary>
        /// Fills the grid.
        /// </summary>
        public override void FillGrid()
        {
            // Buttons the pool does not take back are deactivated instead. GetComponentsInChildren
            // skips inactive objects, so neither path leaves them to be found by later scans such
            // as UpdateLocalLevelAmount.
            AbstractLevelButton[] buttons = this.GetComponentsInChildren<AbstractLevelButton>();
            for (int i = 0; i < buttons.Count(); i++)
            {
                if (!GameObjectPool.ReturnToPool(buttons[i].gameObject))
                {
                    NGUITools.SetActive(buttons[i].gameObject, false);
                }
            }

            EmptySlotButton[] emptyButtons = this.GetComponentsInChildren<EmptySlotButton>();
            for (int i = 0; i < emptyButtons.Count(); i++)
            {
                if (!GameObjectPool.ReturnToPool(emptyButtons[i].gameObject))
                {
                    NGUITools.SetActive(emptyButtons[i].gameObject, false);
                }
            }

            NGUITools.SetActive(this.createButton.gameObject, false);

            // load from server
            this.LoadLevelsByType(LevelType.User);
        }

        /// <summary>
        /// Updates the local level amount.
        /// </summary>
        public void UpdateLocalLevelAmount()
        {
            // Only active level buttons are counted, so pooled or hidden ones from an earlier fill
            // are ignored. For example, with maxLocalLevelAmount 30, 29 unsubmitted buttons still
            // allow creation, while 30 disables it.
            AbstractLevelButton[] buttons = this.GetComponentsInChildren<AbstractLevelButton>();
            int newLevelAmount = 0;
            for (int i = 0; i < buttons.Length; i++)
            {
                if (!buttons[i].Level.Submitted)
                {
                    newLevelAmount++;
                }
            }

            bool canCreateLevel = newLevelAmount < this.maxLocalLevelAmount;
            this.createButton.EnableLevelCreation(canCreateLevel);
        }

        /// <summary>
        /// Sorts the level list.
        /// </summary>
        private int SortMyLevelList(Transform x, Transform y)
        {
            // Custom grid comparator for SetCustomSortMethod. It never returns 0; ties in creation
            // time return 1. An empty slot as x always sorts after y. If either side is not a
            // level button, such as an empty slot y or the create button, x sorts first.
            AbstractLevelButton btnX = x.GetComponent<AbstractLevelButton>();
            AbstractLevelButton btnY = y.GetComponent<AbstractLevelButton>();
            EmptySlotButton empBtnX = x.GetComponent<EmptySlotButton>();
            EmptySlotButton empBtnY = y.GetComponent<EmptySlotButton>();

            if (empBtnX != null)
            {
                return 1;
            }
            else if (btnX == null || btnY == null)
            {
                return -1;
            }

            // Unsubmitted (local) levels come before submitted ones.
            if (btnX.Level.Submitted && !btnY.Level.Submitted)
            {
                return 1;
            }
            else if (!btnX.Level.Submitted && btnY.Level.Submitted)
            {
                return -1;
            }

            // Created holds a DateTime in ToBinary form. Newer levels sort first within each
            // submission group.
            DateTime timeX = DateTime.FromBinary(btnX.Level.Created);
            DateTime timeY = DateTime.FromBinary(btnY.Level.Created);

            return timeX > timeY ? -1 : 1;
        }

        /// <summary>
        /// Fills the level list.
        /// </summary>
        private void FillLevelList(bool ignoreCached = false)
        {
            // local values
            DirectoryInfo permPath = new DirectoryInfo(Application.persistentDataPath);
            // Every *.cyvatra file in persistentDataPath is loaded; the unsubmitted ones are the
            // local levels.
            FileInfo[] info = permPath.GetFiles("*.cyvatra");
            // Counts unsubmitted files. The count sizes the empty-slot run and is handed out as a
            // descending number to the local level buttons.
            int localLevelCount = 0;

            // create local level list
            var localLevels = new System.Collections.Generic.List<SaveData>();

            // load level data
            for (int i = 0; i < info.Length; i++)
            {
                // A submitted file is not listed itself. It only copies its Submitted flag onto
                // the entry with the same Id in the loaded levels, if one exists.
                SaveData level = SaveData.Load(info[i].FullName);
                if (!level.Submitted)
                {
                    localLevels.Add(level);
                    localLevelCount++;
                }
                else
                {
                    // check if level already part of cached levels
                    SaveData cachedLevel = this.levels?.FindFirstOrDefault(l => l.Id == level.Id);
                    if (cachedLevel != null)
                    {
                        cachedLevel.Submitted = level.Submitted;
                    }
                }
            }

            // With ignoreCached set, as after a failed load, only the local files are shown even
            // if levels still holds data from an earlier load.
            if (this.levels != null && !ignoreCached)
            {
                // combine all lists now
                localLevels.AddRange(this.levels);
            }

            // sort level descending
            var sortedLevelList = localLevels
                .OrderBy(l => l.Submitted)
                .ThenByDescending(l => l.Created);

            // Empty slots fill up the local capacity. For example, max 30 with 4 local levels
            // gives 26 slots. If local levels exceed the max the value is negative and no slot is
            // created.
            int remaininglevels = this.maxLocalLevelAmount - localLevelCount;

            // create level buttons for local levels
            foreach (var level in sortedLevelList)
            {
                GameObject button = GameObjectPool.Instantiate(this.levelPrefab, this.cachedTransform);
                button.transform.localScale = this.levelPrefab.transform.localScale;
                NGUITools.SetActive(button, true);

                // set level
                AbstractLevelButton levelButton = button.GetComponent<AbstractLevelButton>();
                // The list is ordered unsubmitted first, newest first, and the count drops after
                // each unsubmitted button. With 3 local levels the newest gets 3, the next 2, the
                // oldest 1, and every submitted level gets 0.
                levelButton.UpdateValues(level, localLevelCount);
                levelButton.Grid = this;
                levelButton.LevelList = this;

                // make it scrollable
                UIDragScrollView dragScroll = button.GetComponent<UIDragScrollView>();
                dragScroll.scrollView = this.GetComponentInParent<UIScrollView>();

                // decrease if it wasn't submitted yet
                if (!level.Submitted)
                {
                    localLevelCount--;
                }
            }

            // create slot buttons
            for (int i = 0; i < remaininglevels; i++)
            {
                // Slot buttons carry no level data. SortMyLevelList places them after the level
                // buttons.
                GameObject button = GameObjectPool.Instantiate(this.slotPrefab, this.cachedTransform);
                button.transform.localScale = this.slotPrefab.transform.localScale;
                NGUITools.SetActive(button, true);

                // make it scrollable
                UIDragScrollView dragScroll = button.GetComponent<UIDragScrollView>();
                dragScroll.scrollView = this.GetComponentInParent<UIScrollView>();
            }

            // create level button always last
            NGUITools.SetActive(this.createButton.gameObject, true);

            // always last sort
            this.Grid.SetCustomSortMethod(this.SortMyLevelList);

            // refresh buttons
            this.UpdateLocalLevelAmount();

            // reposition
            this.Grid.Reposition();

            // animate items from top
            if (this.transitionMoveIn != null)
            {
                // The transition is disabled in OnDisable and re-enabled for each fill. Once the
                // tween finishes, the view scrolls to the first active grid item.
                this.transitionMoveIn.enabled = true;
                this.transitionMoveIn.TweenIn(-1f, null, (t) =>
                {
                    // scroll to the right button after the animation
                    UIGridItem item = this.GetComponentInChildren<UIGridItem>();
                    if (item != null)
                    {
                        this.ScrollTo(item, true, null);
                    }
                });
            }
        }

        /// <summary>
        /// Fires when loading was successful.
        /// </summary>
        protected override void HandleLoadingFinished()
        {
            // Base call marks LastLoadingSuccessful before the list is built.
            base.HandleLoadingFinished();

            // cache new levels
            if (this.usingCachedData == false)
            {
                // Only freshly fetched levels are stored with a timestamp. Reusing cached data
                // does not refresh the time, so the cache expires cacheForMinutes after the real
                // fetch.
                Utilities.LevelCache.Set(LevelType.User, this.levels);
                Utilities.TimeCache.Set(LevelType.User, DateTime.Now);
            }

            // Builds the list before any reward dialogue is shown over it.
            this.FillLevelList();

            // show reward dialog
            if (this.usingCachedData == false)
            {
                // Rewards are only checked for fresh server data. The first reward is shown, and
                // the remaining ones are passed along to the dialogue.
                var rewardList = this.GenerateLevelRewardList();
                if (rewardList != null)
                {
                    LevelRewardDialogue dlg = LevelRewardDialogue.Instance;
                    var reward = rewardList[0];
                    rewardList.RemoveAt(0);
                    dlg.Show(reward, rewardList);
                }
            }
        }

        /// <summary>
        /// Fires when loading was not successful.
        /// </summary>
        protected override void HandleLoadingFailed()
        {
            // Local files are listed first, then the base class clears the success flag and shows
            // the error dialogue.
            this.FillLevelList(ignoreCached: true);
            base.HandleLoadingFailed();
        }

        /// <summary>
        /// Generates the rewards for levels that reached new like thresholds.
        /// </summary>
        private System.Collections.Generic.List<Reward> GenerateLevelRewardList()
        {
            System.Collections.Generic.List<Reward> rList = null;

            if (this.levels != null)
            {
                // Table keys are like thresholds mapped to reward amounts; a key list is copied so
                // thresholds can be indexed.
                var rewarTable = Settings.RewardsTable;
                var keyList = new System.Collections.Generic.List<int>(rewarTable.Keys);
                rList = new System.Collections.Generic.List<Reward>();
                for (int i = 0; i < this.levels.Length; i++)
                {
                    var level = this.levels[i];
                    // The stored value per level Id is the like count already rewarded, and -1
                    // means never rewarded. Every threshold the level has reached and that is
                    // above that value is added. With thresholds 10 and 50, 60 likes and a stored
                    // 10, only 50 is added.
                    var numRewardedLikes = elbeRo.Platform.PlayerPrefsManager.GetInt("LevelEditor.Reward.Level." + level.Id, -1);
                    Reward rw = new Reward(level);
                    bool needRewarding = false;
                    for (int j = 0; j < keyList.Count; j++)
                    {
                        if (level.Likes >= keyList[j] && numRewardedLikes < keyList[j])
                        {
                            needRewarding = true;
                            rw.Likes.Add(keyList[j]);
                            rw.RewardAmount.Add(rewarTable[keyList[j]]);
                        }
                    }

                    if (needRewarding)
                    {
                        rList.Add(rw);
                    }
                }
                // Returns null both when levels is null and when no level qualifies. The caller
                // treats non-null as holding at least one entry.
                rList = rList.Count > 0 ? rList : null;
            }

            return rList;
        }
    }
}
