namespace CYVATRA.LevelEditor.UI.Listings
{
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using elbeRo.Pooling;
    using elbeRo.UI.Transition;
    using CYVATRA.LevelEditor.CloudStorage;
    using CYVATRA.LevelEditor.UI.Buttons;
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Time cache is 30 minutes.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Listings/Latest Levels")]
    public sealed class LatestLevels : AbstractLevelList
    {
        /// <summary>
        /// A boolean that indicates if we need to sparkle the first element or not.
        /// </summary>
        private bool sparkleForFirstElement;

        /// <summary>
        /// The time to wait before disabling the sparkles.
        /// </summary>
        [SerializeField]
        private float sparkleTimeForFirstElement = 3f;

        /// <summary>
        /// A boolean that tells if the RateUs element was used.
        /// </summary>
        private bool rateUsUsed;

        /// <summary>
        /// Gets or sets a boolean that indicates if we need to sparkle the first element or not.
        /// </summary>
        public bool SparkleForFirstElement
        {
            get
            {
                return this.sparkleForFirstElement;
            }

            set
            {
                this.sparkleForFirstElement = value;
            }
        }

        /// <summary>
        /// Enables the sparkles for the first element.
        /// </summary>
        public void EnableSparklesForFirstElement()
        {
            // Only one button sparkles: the first LatestLevelButton found among the children.
            LatestLevelButton button = this.GetComponentInChildren<LatestLevelButton>();
            if (button != null)
            {
                button.StartSparkles(true);
                // The sparkle is switched off again after sparkleTimeForFirstElement seconds, 3 by
                // default.
                elbeRo.General.Coroutine.Create(this.WaitAndStopSparkles(button), true);
            }
        }

        /// <summary>
        /// Fills the grid.
        /// </summary>
        public override void FillGrid()
        {
            // clear items first
            this.Grid.ClearItems<UIGridItem>(false);

            // load from server
            this.LoadLevelsByType(LevelType.Latest);
        }

        /// <summary>
        /// Waits the specified time until the sparkle gets disabled.
        /// </summary>
        private IEnumerator WaitAndStopSparkles(LatestLevelButton element)
        {
            yield return new WaitForSeconds(this.sparkleTimeForFirstElement);
            element.StartSparkles(false);
        }

        /// <summary>
        /// Fires when loading was successful.
        /// </summary>
        protected override void HandleLoadingFinished()
        {
            base.HandleLoadingFinished();

            // cache new levels
            if (this.usingCachedData == false)
            {
                // Only fresh server data is written. Writing cached data back would reset its
                // timestamp and extend its life.
                Utilities.LevelCache.Set(LevelType.Latest, this.levels);
                Utilities.TimeCache.Set(LevelType.Latest, DateTime.Now);
            }

            // go over the results
            for (int i = 0; i < this.levels.Length; i++)
            {
                // With rateUsPosition 15 and 20 levels, the grid gets levels 0 to 14, the prompt,
                // then levels 15 to 19, for 21 entries. With 15 or fewer levels, i never reaches
                // 15 and no prompt is added.
                if (i == this.rateUsPosition && this.rateUsUsed == false)
                {
                    // create Rate Us item
                    this.InjectRateUsButton(ref i);
                }
                else
                {
                    // create level item
                    this.GenerateLevelButton(i);
                }
            }
            // Reset so that the next fill places the prompt again.
            this.rateUsUsed = false; // mark as unused

            // reposition
            this.Grid.Reposition();

            // animate items from top
            if (this.transitionMoveIn != null)
            {
                this.transitionMoveIn.enabled = true;
                // The sparkle request is consumed only here, after the move-in ends; without a
                // transition it stays pending.
                this.transitionMoveIn.TweenIn(-1f, null, (t) =>
                {
                    if (this.sparkleForFirstElement == true)
                    {
                        // Cleared before use so the sparkle runs once per request.
                        this.sparkleForFirstElement = false;
                        this.EnableSparklesForFirstElement();
                    }
                });
            }
        }

        /// <summary>
        /// Generates the level button.
        /// </summary>
        private void GenerateLevelButton(int i)
        {
            GameObject button = GameObjectPool.Instantiate(this.levelPrefab, this.cachedTransform);
            button.transform.localScale = this.levelPrefab.transform.localScale;
            NGUITools.SetActive(button, true);

            // set level
            AbstractLevelButton levelButton = button.GetComponent<AbstractLevelButton>();
            levelButton.UpdateValues(this.levels[i], 0);
            levelButton.Grid = this;

            // make it scrollable
            UIDragScrollView dragScroll = button.GetComponent<UIDragScrollView>();
            dragScroll.scrollView = this.GetComponentInParent<UIScrollView>();
        }

        /// <summary>
        /// Injects the RateUs button.
        /// </summary>
        private void InjectRateUsButton(ref int index)
        {
            // On success the index steps back, so the loop revisits the same level and, with
            // rateUsUsed set, creates its button; no level is skipped. If instantiation yields
            // nothing, the index stays as it is.
            GameObject rateUsBtn = GameObjectPool.Instantiate(this.rateUsPrefab, this.cachedTransform);
            if (rateUsBtn)
            {
                // activate button
                rateUsBtn.transform.localScale = this.rateUsPrefab.transform.localScale;
                NGUITools.SetActive(rateUsBtn, true);

                // make it scrollable
                UIDragScrollView dragScroll = rateUsBtn.GetComponent<UIDragScrollView>();
                dragScroll.scrollView = this.GetComponentInParent<UIScrollView>();

                // set flag as used
                this.rateUsUsed = true;

                // decrease 1 because we will stay on the same index for next run
                index -= 1;
            }
        }
    }
}
