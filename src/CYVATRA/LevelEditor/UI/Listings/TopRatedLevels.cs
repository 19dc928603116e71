namespace CYVATRA.LevelEditor.UI.Listings
{
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using elbeRo.Pooling;
    using elbeRo.UI.Transition;
    using CYVATRA.LevelEditor.UI.Buttons;
    using System;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Time cache is 30 minutes.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Listings/Top Rated Levels")]
    public sealed class TopRatedLevels : AbstractLevelList
    {
        /// <summary>
        /// A boolean that tells if the RateUs element was used.
        /// </summary>
        private bool rateUsUsed;

        /// <summary>
        /// Fills the grid.
        /// </summary>
        public override void FillGrid()
        {
            // Old level buttons go back to the pool; any the pool does not take are only
            // deactivated.
            AbstractLevelButton[] buttons = this.GetComponentsInChildren<AbstractLevelButton>();
            for (int i = 0; i < buttons.Count(); i++)
            {
                if (!GameObjectPool.ReturnToPool(buttons[i].gameObject))
                {
                    NGUITools.SetActive(buttons[i].gameObject, false);
                }
            }

            // Prompt entries are cleared the same way; otherwise each reload would add another
            // one.
            RateUsButton[] rateUsButtons = this.GetComponentsInChildren<RateUsButton>();
            for (int i = 0; i < rateUsButtons.Count(); i++)
            {
                if (!GameObjectPool.ReturnToPool(rateUsButtons[i].gameObject))
                {
                    NGUITools.SetActive(rateUsButtons[i].gameObject, false);
                }
            }

            // load from server
            this.LoadLevelsByType(LevelType.TopRated);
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
                // Only fresh server data is written, so a cached result keeps its original
                // timestamp and still expires.
                Utilities.LevelCache.Set(LevelType.TopRated, this.levels);
                Utilities.TimeCache.Set(LevelType.TopRated, DateTime.Now);
            }

            // go over the results
            for (int i = 0; i < this.levels.Length; i++)
            {
                // The prompt goes before the level at rateUsPosition. For example, 20 levels at
                // position 15 give 21 entries, and 15 or fewer levels give no prompt.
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
                // Top rated needs nothing after the move-in, so no completion callback is passed.
                this.transitionMoveIn.TweenIn(-1f, null, null);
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
            // On success the index steps back, so the same level is built on the next pass instead
            // of being skipped.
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
