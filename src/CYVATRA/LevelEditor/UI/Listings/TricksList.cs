namespace CYVATRA.LevelEditor.UI.Listings
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.General;
    using elbeRo.Pooling;
    using CYVATRA.LevelEditor.Tricks;
    using CYVATRA.LevelEditor.UI.DragDrop;
    using UnityEngine;

    /// <summary>
    /// Lists the available tricks and summarizes other used tricks.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Listings/Tricks Listing")]
    public sealed class TricksList : CachedMonoBehaviour
    {
        /// <summary>
        /// The trick item prefab.
        /// </summary>
        [SerializeField]
        private GameObject trickItemPrefab;

        /// <summary>
        /// The items grid.
        /// </summary>
        [SerializeField]
        private UIGrid grid;

        /// <summary>
        /// Gets the trick item prefab.
        /// </summary>
        public GameObject TrickItemPrefab
        {
            get
            {
                return this.trickItemPrefab;
            }
        }

        /// <summary>
        /// This function is called when the script instance is being loaded.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (this.trickItemPrefab)
            {
                // The template stays hidden; only its pooled copies are shown.
                NGUITools.SetActive(this.trickItemPrefab, false);
            }

            if (this.grid)
            {
                // Grid repositions use SortGridItems instead of the grid's default order.
                this.grid.onCustomSort = this.SortGridItems;
            }
        }

        /// <summary>
        /// Sorts the grid items.
        /// </summary>
        private int SortGridItems(Transform x, Transform y)
        {
            TrickUIItem trickX = x.GetComponent<TrickUIItem>();
            TrickUIItem trickY = y.GetComponent<TrickUIItem>();
            if (trickX && trickY)
            {
                // Orders by ascending trick Id. When either side has no TrickUIItem, x is placed
                // first.
                return trickX.TrickWorldItem.Id >= trickY.TrickWorldItem.Id ? 1 : -1;
            }
            return -1;
        }

        /// <summary>
        /// Populates the grid with tricks.
        /// </summary>
        public void PopulateGrid()
        {
            // do nothing without settings
            if (Settings.Instance == null)
            {
                // Without Settings the existing items are left untouched.
                return;
            }

            // remove old items first
            TrickUIItem[] items = this.GetComponentsInChildren<TrickUIItem>();
            for (int i = 0; i < items.Length; i++)
            {
                // The template can be one of the children. It is only hidden and never handed to
                // the pool.
                if (items[i].gameObject == this.trickItemPrefab)
                {
                    NGUITools.SetActive(this.trickItemPrefab.gameObject, false);
                }
                else if (!GameObjectPool.ReturnToPool(items[i].gameObject))
                {
                    NGUITools.SetActive(items[i].gameObject, false);
                }
            }

            // create new items
            var tricks = Settings.Tricks;
            for (int i = 0; i < tricks.Count; i++)
            {
                var trickData = tricks[i];

                // create object
                var go = GameObjectPool.Instantiate(this.trickItemPrefab, this.transform);
                go.transform.localScale = this.trickItemPrefab.transform.localScale;
                NGUITools.SetActive(go, true);

                // get component
                var trickItem = go.GetComponentInChildren<TrickUIItem>();
                trickItem.UpdateValues(trickData);
                trickItem.TrickState = TrickUIItem.TrickObjectState.UI;
                // Links the data back to its UI item. GetTrickItem matches in the other direction,
                // through TrickWorldItem.
                trickData.Original = trickItem;
            }

            // reposition grid last
            if (this.grid)
            {
                // Repositioning comes last so the custom sort covers every new item.
                this.grid.Reposition();
            }
        }

        /// <summary>
        /// Centers the grid on trick item.
        /// </summary>
        public void CenterOnTrick(TrickData trick, SpringPanel.OnFinished onFinished)
        {
            // get scroll view
            UICenterOnChild center = this.gameObject.GetComponent<UICenterOnChild>();
            // The callback is assigned before the lookup, so it stays set even when no item
            // matches the trick.
            if (center != null)
            {
                // set on finish callback
                center.onFinished = onFinished;

                // find the item of the trick
                GameObject item = this.GetTrickItem(trick);
                if (item)
                {
                    // center on it
                    center.CenterOn(item.transform);
                }
            }
        }

        /// <summary>
        /// Gets the trick item.
        /// </summary>
        public GameObject GetTrickItem(TrickData trick)
        {
            TrickUIItem[] items = this.GetComponentsInChildren<TrickUIItem>();
            for (int i = 0; i < items.Length; i++)
            {
                // Matches by reference to the trick data. Returns the first match, or null when
                // the trick has no item.
                if (items[i].TrickWorldItem == trick)
                {
                    return items[i].gameObject;
                }
            }
            return null;
        }
    }
}
