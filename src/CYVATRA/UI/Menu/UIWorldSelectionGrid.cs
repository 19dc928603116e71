/*
 * Builds the world selection strip from pooled prefabs and animates pending unlocks. FillGrid
 * returns the old items to the pool and spawns one item per visible world in WorldManager order,
 * using the world's index as its x position. If it is visible, it adds the rate-us item just after
 * the last reachable world, then repositions and calls UpdateData. UpdateData runs the world
 * unlock checks and starts one staggered coroutine for each pending world; unlock events rerun it
 * while the grid is enabled. After NGUI initialisation the grid scrolls to the first pending
 * world, or else to the last unlocked, playable one.
 */
using System.Collections;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.Events.World;
using CYVATRA.Legacy;
using CYVATRA.UI.World;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI component that lays out the selectable worlds in a grid.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/UIWorldSelectionGrid")]
    public sealed class UIWorldSelectionGrid : UIGridExtended
    {
        /// <summary>
        /// Spawned items in spawn order, used for pooling, lookup and unlock scheduling.
        /// </summary>
        private readonly List<WorldItem> items = new List<WorldItem>();
        /// <summary>
        /// Delayed unlock coroutines; OnDisable kills and clears them so none fire on a disabled
        /// grid.
        /// </summary>
        private readonly List<Coroutine> unlockCoroutines = new List<Coroutine>();

        #region Unity Methods

        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();
            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            eventSystem.AddListener<UnlockWorldEvent<CYVATRA.World.AbstractWorld>>(this.HandleUnlockWorldEvent);
        }

        /// <inheritdoc />
        protected override void OnDisable()
        {
            var eventSystem = AbstractSingleton<EventSystem>.Instance;
            eventSystem.RemoveListener<UnlockWorldEvent<CYVATRA.World.AbstractWorld>>(this.HandleUnlockWorldEvent);

            foreach (var unlockCoroutine in this.unlockCoroutines)
            {
                unlockCoroutine.KillCoroutine();
            }

            this.unlockCoroutines.Clear();

            base.OnDisable();
        }

        #endregion

        private void ClearGrid()
        {
            // Every item goes back to the pool before the list is cleared.
            for (var i = this.items.Count - 1; i >= 0; i--)
            {
                GameObjectPool.ReturnToPool(this.items[i].cachedGameObject);
            }

            this.items.Clear();
        }

        public override void FillGrid()
        {
            base.FillGrid();

            ClearGrid();

            var worlds = CYVATRA.World.WorldManager.OrderedWorlds;

            // Starts at the last index, so the rate-us item goes at the end when no world
            // qualifies.
            var lastUnlockedWorldIndex = worlds.Count - 1;

            for (var i = 0; i < worlds.Count; i++)
            {
                var world = worlds[i];

                if (!world.IsVisible)
                {
                    continue;
                }

                // The world's index is passed as the x position, which keeps the spawn order.
                SpawnWorldItem(world, i);

                // && binds tighter than ||, so a world is skipped if it is neither unlocked nor
                // pending, or if it is not playable. E.g. an unlocked but unplayable world does
                // not move the index.
                if (!world.IsUnlocked && !world.IsPendingUnlock || !world.IsPlayable)
                {
                    continue;
                }

                lastUnlockedWorldIndex = i;

            }

            if (CYVATRA.World.RateUsWorld.Instance.IsVisible)
            {
                // The +0.1 places it right after that world; e.g. index 4 gives 4.1, which sorts
                // before 5.
                SpawnWorldItem(CYVATRA.World.RateUsWorld.Instance, lastUnlockedWorldIndex + 0.1f);
            }

            Grid.Reposition();

            UpdateData();
        }

        private void SpawnWorldItem(CYVATRA.World.AbstractWorld world, float offset)
        {
            // A null world spawns nothing.
            if (world == null)
            {
                return;
            }

            var go = GameObjectPool.Instantiate(world.UiPrefab, Grid.transform, new Vector3(offset, 0, 0));
            var item = go.GetComponent<WorldItem>();
            item.UpdateData(world);

            var uiDragObject = item.GetComponent<UIDragObject>();
            if (uiDragObject)
            {
                // Dragging an item drags the whole grid.
                uiDragObject.target = this.cachedTransform;
            }
            this.items.Add(item);
        }

        private WorldItem GetWorldItem(CYVATRA.World.AbstractWorld world)
        {
            for (var i = 0; i < this.items.Count; i++)
            {
                // Matches by reference and returns null if no item shows that world.
                if (this.items[i].World == world)
                {
                    return this.items[i];
                }
            }
            return null;
        }


        #region NGUI events

        /// <inheritdoc />
        protected override void PostInit()
        {
            base.PostInit();

            // false makes the grid jump without smoothing on first display.
            SelectLatestWorld(false);
        }
        #endregion

        private void SelectLatestWorld(bool smooth)
        {
            WorldItem lastWorldItem = null;
            for (var i = 0; i < Items.Count; i++)
            {
                // Expects every grid entry to be a WorldItem; items whose objects are inactive are
                // skipped.
                var item = Items[i] as WorldItem;

                if (!item.gameObject.IsActive())
                {
                    continue;
                }

                // A pending world wins immediately; otherwise the last unlocked, playable item is
                // kept.
                if (item.World.IsPendingUnlock)
                {
                    lastWorldItem = item;
                    break;
                }

                if (item.World.IsUnlocked && item.World.IsPlayable)
                {
                    lastWorldItem = item;
                }
            }

            if (lastWorldItem)
            {
                ScrollTo(lastWorldItem, smooth);
            }
        }

        public override void UpdateData()
        {
            CYVATRA.World.WorldManager.CheckAllWorldUnlocks();
            // Resets the whole grid's saturation to 0 on every refresh.
            this.gameObject.SetSaturation(0);

            if (this.items != null)
            {
                // Delays grow as 1, 2 and 3 seconds for the first, second and third pending world,
                // so the unlocks play one after another.
                var i = 1f;
                for (var index = 0; index < this.items.Count; index++)
                {
                    var item = this.items[index];
                    if (item.World && item.World.IsPendingUnlock)
                    {
                        Debug.Log(item.World, item);
                        // The handle is kept so that OnDisable can kill it.
                        this.unlockCoroutines.Add(Coroutine.Create(WaitAndUnlock(i, item)));
                        i++;
                    }

                    // Every item refreshes, whether it is pending or not.
                    item.UpdateData();
                }
            }
        }

        private IEnumerator WaitAndUnlock(float delay, WorldItem item)
        {
            if (item)
            {
                yield return new WaitForSeconds(delay);
                // Checked again after the wait, because the item may have been destroyed in the
                // meantime.
                if (item)
                {
                    item.PerformUnlock();
                }
            }
        }

        private void HandleUnlockWorldEvent(UnlockWorldEvent<CYVATRA.World.AbstractWorld> ev)
        {
            // Reruns the whole refresh, including scheduling unlocks for worlds that are newly
            // pending.
            UpdateData();
        }
    }
}
