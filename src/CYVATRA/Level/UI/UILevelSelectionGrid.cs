/*
 * Builds and drives the level selection grid for the current world. FillGrid clears the grid and
 * creates a pooled item for each visible level of a LevelWorld, using the prefab mapped to the
 * level's exact runtime type, and then repositions the items. After initialisation and on lock
 * events it scrolls to the level to play next; on unlock events it scrolls to the unlocked level.
 * In both paths, a level still pending unlock gets a sparkle and its unlock animation. The unlock
 * and lock listeners are active only while the grid is enabled.
 */
using System;
using System.Collections.Generic;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Pooling;
using CYVATRA.Events.Level;
using CYVATRA.UI;
using CYVATRA.World;
using UnityEngine;
using Extension = CYVATRA.UI.Extension;

namespace CYVATRA.Level.UI
{
	[AddComponentMenu("CYVATRA/UI/LevelSelectionGrid")]
	public sealed class UILevelSelectionGrid : Legacy.UIGridExtended
	{
		#region Fields

		/// <summary>
		/// Inspector list that pairs a level data type with its item prefab; the first entry whose
		/// type matches and whose prefab is set is used.
		/// </summary>
		[SerializeField]
		List<LevelItemMapping> itemMapping;

		#endregion Fields

		#region Methods

		#region Unity Callbacks

		protected override void Awake()
		{
			base.Awake();

			for (var i = 0; i < itemMapping.Count; i++)
			{
				var mapping = itemMapping[i];
				// Disable the prefabs to avoid them waking up while pooling
				if (mapping.itemPrefab)
				{
					// Prefabs stay inactive; each pooled copy is activated explicitly in
					// InstantiateLevel.
					itemMapping[i].itemPrefab.SetActive(false);
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			EventSystem.Instance.AddListener<UnlockLevelEvent<AbstractLevelData>>(HandleUnlockLevelEvent);
			EventSystem.Instance.AddListener<LockLevelEvent<AbstractLevelData>>(HandleLockLevelEvent);
		}

		protected override void OnDisable()
		{
			// Resets the flag that PostInit passes to SelectCurrent as the smooth argument, so the
			// first selection after re-enabling scrolls smoothly.
			useScrollTo = true;

			EventSystem.Instance.RemoveListener<UnlockLevelEvent<AbstractLevelData>>(HandleUnlockLevelEvent);
			EventSystem.Instance.RemoveListener<LockLevelEvent<AbstractLevelData>>(HandleLockLevelEvent);

			base.OnDisable();
		}

		#endregion

		void HandleUnlockLevelEvent(UnlockLevelEvent<AbstractLevelData> e)
		{
			ShowUnlock(e.Level, e.UpdateGrid);
		}

		void HandleLockLevelEvent(LockLevelEvent<AbstractLevelData> e)
		{
			// The locked level itself is ignored; the whole grid reselects its current level.
			SelectCurrent(true);
		}

		public override void FillGrid()
		{
			// Existing items are cleared first, so refilling never duplicates entries.
			Grid.ClearItems<UIGridItem>(false);

			if (WorldManager.CurrentWorld == null)
			{
				Debug.LogError("UILevelSelectionGrid.FillGrid: LevelManager current world not set!");
				return;
			}

			// Worlds of any other type give an empty grid, which is still repositioned.
			if (WorldManager.CurrentWorld is LevelWorld)
			{
				var levels = (WorldManager.CurrentWorld as LevelWorld).LevelDataList;
				for (var i = 0; i < levels.Count; i++)
				{
					var level = levels[i];
					if (level.IsVisible)
					{
						InstantiateLevel(level);
					}
				}
			}

			Grid.Reposition();
		}

		public AbstractLevelItem GetItem(AbstractLevelData level)
		{
			// Only active children are searched, since inactive ones are excluded by default;
			// returns null when no item matches.
			var items = transform.GetComponentsInChildren<AbstractLevelItem>();

			var count = items.Length;
			for (var i = 0; i < count; i++)
			{
				var item = items[i];
				if (item.Level == level) return item;
			}

			return null;
		}

		void InstantiateLevel(AbstractLevelData level)
		{
			var prefab = GetLevelPrefab(level);
			if (prefab)
			{
				// The prefab's own local scale is passed on, so the pooled instance keeps the
				// prefab's size under the grid.
				var instantiated = GameObjectPool.Instantiate(prefab, cachedTransform, cachedTransform.position, localScale: prefab.transform.localScale);
				NGUITools.SetActive(instantiated, true);
				var levelItem = instantiated.GetComponent<AbstractLevelItem>();
				levelItem.SetLevel(level);
				levelItem.Grid = this;
			}
			else
			{
				Debug.LogError("No UI prefab found for level: " + level.name + "(" + level.GetType() + ")", this);
			}
		}

		GameObject GetLevelPrefab(AbstractLevelData level)
		{
			for (var i = 0; i < itemMapping.Count; i++)
			{
				var mapping = itemMapping[i];
				// The type must equal the level's type exactly, so a mapping for a base class does
				// not match its subclasses.
				if (mapping.levelType.Type == level.GetType() && mapping.itemPrefab)
				{
					return mapping.itemPrefab;
				}
			}

			return null;
		}

		protected override void PostInit()
		{
			base.PostInit();
			SelectCurrent(useScrollTo);
		}

		void ShowUnlock(AbstractLevelData level, bool updateGrid = true)
		{
			AbstractLevelItem itemToShow = null;

			// Sparkle is turned off on every active item, so afterwards only the target can have
			// it.
			var count = Items.Count;
			for (var i = 0; i < count; i++)
			{
				var item = Items[i] as AbstractLevelItem;
				if (item && item.gameObject.IsActive())
				{
					item.EnableSparkle(false);

					if (item.Level == level)
					{
						itemToShow = item;
					}
				}
			}

			if (itemToShow && itemToShow.Level.IsPendingUnlock)
			{
				itemToShow.EnableSparkle(true);
				itemToShow.PerformUnlock(updateGrid);
			}

			if (itemToShow)
			{
				// The grid scrolls to the item even when it is not pending unlock.
				ScrollTo(itemToShow);
			}
		}

		void SelectCurrent(bool smooth)
		{
			// Picks the first pending-unlock playable level, or else the last unlocked one in grid
			// order; with A and B unlocked and C locked it picks B, and if C were pending it would
			// pick C.
			AbstractLevelItem matchingItem = null;

			var count = Items.Count;
			for (var i = 0; i < count; i++)
			{
				var item = Items[i] as AbstractLevelItem;
				if (item && item.gameObject.IsActive())
				{
					var level = item.Level;
					if (level is PlayableLevelData)
					{
						if (level.IsPendingUnlock)
						{
							matchingItem = item;
							break;
						}

						if (level.IsUnlocked)
						{
							matchingItem = item;
						}
					}
				}
			}

			if (matchingItem && matchingItem.Level.IsPendingUnlock)
			{
				matchingItem.EnableSparkle(true);
				// The default argument is used here, whereas ShowUnlock forwards the event's
				// UpdateGrid flag.
				matchingItem.PerformUnlock();
			}

			if (matchingItem)
			{
				ScrollTo(matchingItem, smooth);
			}
		}

		#endregion

		#region Nested Types

		[Serializable]
		public struct LevelItemMapping
		{
			/// <summary>
			/// Limits the inspector type picker to AbstractLevelData and its subtypes, abstract
			/// types included.
			/// </summary>
			[TypeReferences.ClassExtends(typeof (AbstractLevelData), AllowAbstract = true, Grouping = TypeReferences.ClassGrouping.ByNamespace)]
			public TypeReferences.ClassTypeReference levelType;

			public GameObject itemPrefab;
		}
		#endregion Nested Types
	}
}
