/*
 * Implements one draggable trick entry of the level editor's NGUI palette and the placed copies
 * made from it. Dragging a palette entry (state UI) spawns a UI clone (UI_COPY) and a pooled world
 * object under the current trickset. On every move the world object follows the finger and is
 * outlined red or white from the collision count and area flags that outside code feeds in. On
 * release a valid copy is cloned into a permanent PERSISTENT_OBJECT item via
 * CloneAndConfigureTrickElement, and the palette entry's per-trickset count drops. An invalid copy
 * is discarded, and an invalid move of a placed item snaps back to its last position. The static
 * ActiveDraggedObject and the drop callbacks are shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.Singleton;
using elbeRo.Pooling;
using elbeRo.Legacy.NGUIExtensions.Extension;

namespace CYVATRA.LevelEditor.UI.DragDrop
{
	[AddComponentMenu("CYVATRA/LevelEditor/UI/DragDrop/Trick UI Item")]
	public class TrickUIItem : UIDragDropItem
	{
		#region Fields

		[SerializeField]
		private EditorHUD levelEditorMenu;
		/// <summary>
		/// Trick data this item shows; set by UpdateValues on palette entries and copied onto every
		/// clone.
		/// </summary>
		private global::CYVATRA.LevelEditor.Tricks.TrickData trickItem;

		[SerializeField]
		private BoxCollider boxCollider;

		[SerializeField]
		private UIDragScrollView dragScrollView;

		[SerializeField]
		private UISprite trickImage;

		[SerializeField]
		public GameObject deleteButton;

		[SerializeField]
		private GameObject counter;

		[SerializeField]
		private UILabel counterLabel;

		[SerializeField]
		private GameObject backgroundButton;

		/// <summary>
		/// Remaining placements per trickset index, read and written by direct indexing, so a
		/// trickset outside 0..3 throws; InitializeCounter sets every entry to the trick's
		/// MaximumAmount.
		/// </summary>
		[SerializeField]
		private List<int> count = new List<int>(){ 0, 0, 0, 0 };

		[SerializeField]
		private UISprite boundsSprite;

		[SerializeField]
		private UISprite[] arrows;

		/// <summary>
		/// Number of overlaps the item currently has, written from outside through CollisionCount;
		/// any nonzero value makes a drop invalid and turns the outline red.
		/// </summary>
		private int collisionCount = 0;

		/// <summary>
		/// The item being dragged right now; set in StartDragging and cleared at the end of
		/// OnDragDropRelease.
		/// </summary>
		public static TrickUIItem ActiveDraggedObject;

		private Vector3 lastPosition;

		/// <summary>
		/// Area flags the item currently overlaps; a drop is valid only when they are nonzero and
		/// all contained in the trick's AllowedPlacementAreas.
		/// </summary>
		private LevelEditorAreaFlag currentFlags;
		/// <summary>
		/// Snapshot of currentFlags taken at drag start, restored when a placed item is sent back
		/// to its last position.
		/// </summary>
		private LevelEditorAreaFlag oldAreaFlags;

		/// <summary>
		/// Set by CheckAmountAndToggleStatus when this entry's count is used up, which makes
		/// StartDragging ignore the palette entry.
		/// </summary>
		private bool copyingDisabled;

		/// <summary>
		/// Palette entry a copy came from; null on palette entries themselves, which is what lets
		/// ChangeAmount act only on them.
		/// </summary>
		private TrickUIItem original;

		private GameObject worldObjectInstance;

		private TrickObjectState trickState = TrickObjectState.UI;

		[SerializeField]
		private AudioObject dragSound;
		[SerializeField]
		private AudioObject releaseSound;
		[SerializeField]
		private AudioObject releaseErrorSound;

		/// <summary>
		/// Raised with the dropped item (or null if cloning failed) after a valid or invalid drop,
		/// so other code can react without holding a reference to each item.
		/// </summary>
		public static System.Action<GameObject> onDropSuccess;
		public static System.Action<GameObject> onDropFail;

		/// <summary>
		/// Makes the finger offset in OnDragDropMove apply only once, on the first move of a
		/// UI_COPY.
		/// </summary>
		private bool offsetEnabled = false;

		#endregion

		#region Properties

		public EditorHUD LevelEditorMenu
		{
			get 
			{
				return levelEditorMenu; 
			}
		}

		public BoxCollider BoxCollider 
		{
			get
			{
				return boxCollider;
			}
		}

		public UIDragScrollView DragScrollView 
		{
			get
			{
				return dragScrollView;
			}
		}

		public UISprite TrickImage 
		{
			get
			{
				return trickImage;
			}
		}

		public global::CYVATRA.LevelEditor.Tricks.TrickData TrickWorldItem
		{
			get 
			{
				return trickItem;
			}
			set
			{
				trickItem = value;
			}
		}
			
		public Vector3 LastPosition
		{
			get
			{
				return lastPosition;
			}
			set
			{
				lastPosition = value;
			}
		}

		public TrickUIItem Original 
		{
			get
			{
				return original;
			}
			set
			{
				original = value;
			}
		}

		public GameObject WorldObjectInstance 
		{
			get
			{
				return worldObjectInstance;
			}
			set
			{
				worldObjectInstance = value;
			}
		}

		public int CollisionCount
		{
			get
			{
				return collisionCount;
			}
			set 
			{
				collisionCount = value;
			}
		}

		public LevelEditorAreaFlag CurrentFlags
		{
			get
			{
				return currentFlags;
			}

			set
			{
				currentFlags = value;
			}
		}

		public GameObject Counter 
		{
			get
			{
				return counter;
			}
		}

		/// <summary>
		/// Besides storing the state, the setter shows the counter only while the item is a palette
		/// entry (UI).
		/// </summary>
		public TrickObjectState TrickState
		{
			get
			{
				return trickState;
			}
			set 
			{
				trickState = value;

				if (counter)
					NGUITools.SetActive(counter, trickState == TrickObjectState.UI);
			}
		}

		public UISprite[] Arrows
		{
			get
			{
				return arrows;
			}
		}
		#endregion

		#region Unity and IOC

		protected override void Awake()
		{
			base.Awake();

			// Clicks select the item through SetSelectedCallback, which ignores palette entries.
			UIEventListener.Get(this.gameObject).onClick += SetSelectedCallback;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// move the check in here to get drag and drop trigger after spawn

			AdjustBoundary(this);
		}

		#endregion

		#region Events

		/// <summary>
		/// Stores the data, applies its sprite when both image and sprite exist, resets all counts
		/// to the maximum, then shows the count for the HUD's current trickset.
		/// </summary>
		public void UpdateValues(global::CYVATRA.LevelEditor.Tricks.TrickData trick)
		{
			trickItem = trick;

			if (trickImage != null)
			{
				if (trick.Image != null)
					trickImage.ApplySerializedSprite(trick.Image);
			}

			InitializeCounter();

			if (levelEditorMenu)
				UpdateLabel(levelEditorMenu.CurrentTrickset);
		}

		/// <summary>
		/// Palette entries (state UI) spawn a clone plus a world object; placed items take the else
		/// branch and only move their existing world object.
		/// </summary>
		public override void StartDragging()
		{
			if (trickState == TrickObjectState.UI)
			{
				if (copyingDisabled)
					return;

				// Captured before the base call so the clone it creates can be linked back to this
				// entry's data and to this entry.
				global::CYVATRA.LevelEditor.Tricks.TrickData item = trickItem;
				TrickUIItem original = this;

				base.StartDragging();

				// After the base drag starts, the touch's current object is read as the clone; if
				// it has no TrickUIItem nothing else is set up.
				TrickUIItem clone = UICamera.currentTouch.current.GetComponent<TrickUIItem>();

				if (clone)
				{
					UIPanel panel = clone.GetComponent<UIPanel>();

					if (panel)
					{
						// Raises the clone's panel so it draws above the palette while dragged.
						panel.depth = 8;
					}

					clone.TrickWorldItem = item;
					clone.Original = original;

					// Keeps only the surface zones the trick allows. With surface snapping on,
					// only those are highlighted, otherwise all allowed areas; e.g. allowed =
					// WaterSurface | GapLeftSurface | another flag gives flags = WaterSurface |
					// GapLeftSurface.
					LevelEditorAreaFlag flags = (LevelEditorAreaFlag.GapLeftSurface | LevelEditorAreaFlag.GapRightSurface | LevelEditorAreaFlag.WaterSurface) & trickItem.AllowedPlacementAreas;
					levelEditorMenu.ToggleHighlightPlacementZones(!trickItem.EnableSurfaceSnapping ? trickItem.AllowedPlacementAreas : flags, true);

					// The world object sits at the clone's projected UI position plus the editor
					// offset, so it hovers in front of its final spot while dragged.
					Vector3 pos = WorldCamera.Instance.UIToWorldPosition(clone.transform.position) + Settings.EditorObjectPositionOffset;

					// Spawned under the arena container of the current trickset, with the prefab's
					// scale copied so pooled objects start at prefab size.
					GameObject worldObject = GameObjectPool.Instantiate(trickItem.EditorTrickPrefab, Arena.Instance.Tricksets[levelEditorMenu.CurrentTrickset]);
					worldObject.transform.localScale = trickItem.EditorTrickPrefab.transform.localScale;
					worldObject.transform.position = pos;

					global::CYVATRA.LevelEditor.Tricks.TrickWorldItem behaviour = worldObject.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
					behaviour.HighlightMesh(true);
					behaviour.TrickData = item;
					behaviour.TrickUIItem = clone;

					clone.WorldObjectInstance = worldObject;
					clone.TrickImage.enabled = false;

					// Compensates the collider centre for the z offset just added to the position.
					TranslateColliderStartDrag(clone.WorldObjectInstance);

					ActiveDraggedObject = clone;

					AdjustBoundary(clone);
				}
			}
			else
			{
				// this is only triggered if the item has already been placed, and it's being MOVED

				base.StartDragging();

				TranslateColliderStartDrag(worldObjectInstance);

				ActiveDraggedObject = this;
			}
		}

		/// <summary>
		/// Projects the world object's collider bounds to screen space, scales by the NGUI pixel
		/// adjustment, and sizes the bounds sprite and the item's BoxCollider to match. The offset
		/// is the projected bounds centre minus the projected pivot; e.g. centre at (110, 50) and
		/// pivot at (100, 50) gives (10, 0). Nothing happens while there is no world instance, as
		/// for palette entries.
		/// </summary>
		private void AdjustBoundary(TrickUIItem dragDropItem)
		{
			if (dragDropItem.WorldObjectInstance)
			{
				Bounds bounds = dragDropItem.WorldObjectInstance.GetComponent<Collider>().bounds;

				float ratio = UIRoot.GetPixelSizeAdjustment(boundsSprite.gameObject);

				Camera cam = WorldCamera.Instance.GetComponent<Camera>();

				Vector3 centerScreen = cam.WorldToScreenPoint(bounds.center) * ratio;
				Vector3 pos = cam.WorldToScreenPoint(dragDropItem.WorldObjectInstance.transform.position) * ratio;

				Vector3 adjustedOffset = centerScreen - pos;

				Vector3 minXBound = cam.WorldToScreenPoint(bounds.center - new Vector3(bounds.extents.x, 0)) * ratio;
				Vector3 maxXBound = cam.WorldToScreenPoint(bounds.center + new Vector3(bounds.extents.x, 0)) * ratio;
				Vector3 minYBound = cam.WorldToScreenPoint(bounds.center - new Vector3(0, bounds.extents.y)) * ratio;
				Vector3 maxYBound = cam.WorldToScreenPoint(bounds.center + new Vector3(0, bounds.extents.y)) * ratio;

				// Width and height are the screen distances between opposite edge midpoints of the
				// bounds, truncated to int for the sprite.
				float width = Vector3.Distance(maxXBound, minXBound);
				float height = Vector3.Distance(maxYBound, minYBound);

				dragDropItem.boundsSprite.transform.localPosition = adjustedOffset;
				dragDropItem.boundsSprite.width = (int)width;
				dragDropItem.boundsSprite.height = (int)height;


				BoxCollider coll = dragDropItem.GetComponent<BoxCollider>();
				if (coll)
				{
					coll.size = new Vector3(width, height, 0);
					coll.center = adjustedOffset;
				}
			}
		}

		/// <summary>
		/// Resets the world collider's centre to the prefab's, then moves it back in z by the
		/// editor offset divided by the local z scale. This keeps the collider where the object
		/// would rest even though the object is drawn offset. Example: offset z 2 and scale z 0.5
		/// lower centre.z by 4 local units. Other collider types are left as they are.
		/// </summary>
		private void TranslateColliderStartDrag(GameObject worldObject)
		{
			Collider collider = worldObject.GetComponent<Collider>();

			if (collider is BoxCollider)
			{
				Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<BoxCollider>().center;
				currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObject.transform.localScale.z);
				(collider as BoxCollider).center = currentCenter;
			}
			else if (collider is SphereCollider)
			{
				Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<SphereCollider>().center;
				currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObject.transform.localScale.z);
				(collider as SphereCollider).center = currentCenter;
			}
			else if (collider is CapsuleCollider)
			{
				Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<CapsuleCollider>().center;
				currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObject.transform.localScale.z);
				(collider as CapsuleCollider).center = currentCenter;
			}
		}

		/// <summary>
		/// Selecting first deselects every item in the active UI drop zone, this one included, then
		/// selects this one. The delete button is moved to the overlay panel while selected so it
		/// draws above other items, and returned under this item otherwise.
		/// </summary>
		public void SetItemSelected(bool selected = true)
		{
			if (selected)
				DeactivateOtherDeleteButtons();

			if (deleteButton)
			{
				if (selected)
				{
					deleteButton.transform.parent = LevelEditorMenu.SpecialOverlayPanel;
					deleteButton.layer = LevelEditorMenu.SpecialOverlayPanel.gameObject.layer;
				}
				else
				{
					deleteButton.transform.parent = this.transform;
					deleteButton.layer = this.gameObject.layer;
				}

				NGUITools.SetActive(deleteButton, selected);
			}

			if (worldObjectInstance)
				worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>().HighlightMesh(selected);

			if (arrows != null)
			{
				for (int i = 0; i < arrows.Length; i++)
					NGUITools.SetActive(arrows[i].gameObject, selected);
			}
		}

		/// <summary>
		/// Palette entries keep cloneOnDrag set, so a click on them selects nothing; copies get it
		/// cleared in CloneAndConfigureTrickElement.
		/// </summary>
		public void SetSelectedCallback(GameObject go)
		{
			if (cloneOnDrag)
				return;

			SetItemSelected(true);
		}

		/// <summary>
		/// Acts only on palette entries, changing this trickset's remaining count. It then compares
		/// the HUD's placed total with MaximumObjectAmount. At or above the limit, every grid entry
		/// shows 0 and is greyed out. Exactly one below the limit, every entry is refreshed from
		/// its own count, which re-enables them after a removal. Otherwise only this entry is
		/// refreshed. Example: limit 20 and 19 placed after a deletion refreshes all.
		/// </summary>
		public void ChangeAmount(int trickset, int amount)
		{
			if (original == null)
			{
				count[trickset] += amount;

				int[] maxAmount = levelEditorMenu.CurrentObjectAmount;
				int limit = Settings.MaximumObjectAmount;

				if (maxAmount[trickset] >= limit)
				{
					// was one, now zero
					TrickUIItem[] all = levelEditorMenu.Grid.GetComponentsInChildren<TrickUIItem>();

					for (int i = 0; i < all.Length; i++)
					{
						all[i].UpdateLabel(trickset, true);
						all[i].CheckAmountAndToggleStatus(trickset, true);
					}
				}
				else if (maxAmount[trickset] == limit-1)
				{
					// was zero, now one

					TrickUIItem[] all = levelEditorMenu.Grid.GetComponentsInChildren<TrickUIItem>();

					for (int i = 0; i < all.Length; i++)
					{
						all[i].UpdateLabel(trickset);
						all[i].CheckAmountAndToggleStatus(trickset);
					}
				}
				else 
				{
					UpdateLabel(trickset);
					CheckAmountAndToggleStatus(trickset);
				}
			}
		}

		/// <summary>
		/// forceZero shows 0 regardless of the stored count, used when the global limit is reached.
		/// </summary>
		public void UpdateLabel(int trickset, bool forceZero = false)
		{
			if (counterLabel)
			{
				string currentCount = (!forceZero) ? count[trickset].ToString() : "0";
				counterLabel.text = currentCount;
			}
		}

		/// <summary>
		/// Adds or removes bits; e.g. currentFlags Water | GapLeftSurface with Water removed leaves
		/// GapLeftSurface.
		/// </summary>
		public void UpdateAreaFlags(LevelEditorAreaFlag flags, bool add)
		{
			if (add)
				currentFlags |= flags;
			else
				currentFlags &= ~flags;
		}

		/// <summary>
		/// Hides the palette visuals (background, counter, sprite) and fits bounds and collider to
		/// the world object.
		/// </summary>
		public void SetPersistent()
		{
			NGUITools.SetActive(backgroundButton, false);
			NGUITools.SetActive(counter, false);
			NGUITools.SetActive(trickImage.gameObject, false);

			AdjustBoundary(this);
		}

		/// <summary>
		/// The first drag of a fresh clone turns it from UI into UI_COPY and hides its palette
		/// visuals. A placed item highlights its zones here, because StartDragging already did so
		/// for palette copies.
		/// </summary>
		protected override void OnDragDropStart ()
		{
			base.OnDragDropStart ();

			SetItemSelected();

			if (trickState == TrickObjectState.UI)
			{
				NGUITools.SetActive(backgroundButton, false);

				if (counter)
					NGUITools.SetActive(counter, false);

				TrickState = TrickObjectState.UI_COPY;
			}
			else if (trickItem)
			{
				LevelEditorAreaFlag flags = (LevelEditorAreaFlag.GapLeftSurface | LevelEditorAreaFlag.GapRightSurface | LevelEditorAreaFlag.WaterSurface) & trickItem.AllowedPlacementAreas;
				levelEditorMenu.ToggleHighlightPlacementZones(!trickItem.EnableSurfaceSnapping ? trickItem.AllowedPlacementAreas : flags, true);
			}

			if (dragSound != null)
				AudioManager.Play(dragSound);

			// Saved so a rejected move can restore the flags the item had where it came from.
			oldAreaFlags = currentFlags;
			PushToLayer(trickImage, this.gameObject);
		}

		/// <summary>
		/// First puts the world object back at the projected UI position without the z part of the
		/// offset and restores the prefab's collider centre. It then judges the drop: no
		/// collisions, nonzero flags, and flags within AllowedPlacementAreas. Example: allowed
		/// Water | WaterSurface with current Water passes; current Water | GapLeftSurface fails.
		/// </summary>
		protected override void OnDragDropRelease(GameObject surface)
		{
			bool success = true;

			if (worldObjectInstance)
			{
				Vector3 rotationOffset = new Vector3(Settings.EditorObjectPositionOffset.x, Settings.EditorObjectPositionOffset.y);
				Vector3 preViewPos = WorldCamera.Instance.UIToWorldPosition(transform.position) + rotationOffset;

				worldObjectInstance.transform.position = preViewPos;

				Collider coll = worldObjectInstance.GetComponent<Collider>();

				if (coll is BoxCollider)
				{
					(coll as BoxCollider).center = trickItem.EditorTrickPrefab.GetComponent<BoxCollider>().center;
				}
				else if (coll is SphereCollider)
				{
					(coll as SphereCollider).center = trickItem.EditorTrickPrefab.GetComponent<SphereCollider>().center;
				}
				else if (coll is CapsuleCollider)
				{
					(coll as CapsuleCollider).center = trickItem.EditorTrickPrefab.GetComponent<CapsuleCollider>().center;
				}
			}

			// drag & drop successful
			if (trickState == TrickObjectState.UI_COPY && collisionCount == 0  && (trickItem.AllowedPlacementAreas & currentFlags) == currentFlags && currentFlags != 0)
			{
				// The placement is counted before cloning; CloneAndConfigureTrickElement undoes
				// this if its snap fails.
				levelEditorMenu.CurrentObjectAmount[levelEditorMenu.CurrentTrickset]++;

				levelEditorMenu.CheckEmptyTricksets();

				CloneAndConfigureTrickElement();
			}
			else if (trickState == TrickObjectState.PERSISTENT_OBJECT)
			{
				// A rejected move puts both the UI item and the world object back at their last
				// stored local positions, keeping the UI item's current z, and resets outline,
				// arrows, collisions and flags.
				if (collisionCount != 0 || (trickItem.AllowedPlacementAreas & currentFlags) != currentFlags || currentFlags == 0)
				{
					Vector3 localPosResult = lastPosition;
					localPosResult.z = transform.localPosition.z;

					transform.localPosition = localPosResult;

					global::CYVATRA.LevelEditor.Tricks.TrickWorldItem item = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
					Vector3 wLastPos = item.LastPosition;

					localPosResult.z = worldObjectInstance.transform.localPosition.z;

					worldObjectInstance.transform.localPosition = wLastPos;
					collisionCount = 0;

					if (worldObjectInstance)
					{
						global::CYVATRA.LevelEditor.Tricks.TrickWorldItem behaviour = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
						behaviour.SetOutlineColor(Color.white);

						if (arrows != null)
						{
							for (int i = 0; i < arrows.Length; i++)
							{
								arrows[i].color = new Color(1, 1, 1, 0.9f);
							}
						}
					}

					currentFlags = oldAreaFlags;

					success = false;
				}
			}
			else if (trickState == TrickObjectState.UI_COPY)
			{
				// A rejected palette copy gets its delete button back and loses its world object,
				// returned to the pool or destroyed if the pool does not take it.
				if (collisionCount != 0 || (trickItem.AllowedPlacementAreas & currentFlags) != currentFlags  || currentFlags == 0)
				{
					if (deleteButton)
					{
						deleteButton.transform.parent = this.transform;
						deleteButton.layer = this.gameObject.layer;
					}
						
					// destroy clone object
					if (!GameObjectPool.ReturnToPool(worldObjectInstance))
					{
						var item = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
						item.HighlightMesh(false);
						Destroy(worldObjectInstance.gameObject);
					}

					success = false;
				}
			}

			base.OnDragDropRelease(surface);
			PushToLayer(trickImage, this.gameObject, false);


			global::CYVATRA.LevelEditor.Tricks.TrickWorldItem worldItem = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();


			// snap and set mesh param
			if ((trickState != TrickObjectState.UI_COPY || success) && Snap() == SnapState.FAILURE)
				success = false;

			// Stored so the next rejected move has a position to return to.
			lastPosition = transform.localPosition;
			worldItem.LastPosition = worldObjectInstance.transform.localPosition;

			levelEditorMenu.ToggleHighlightPlacementZones(trickItem.AllowedPlacementAreas, false);
			ActiveDraggedObject = null;

			if (success)
			{
				if (onDropSuccess != null)
					onDropSuccess(this.gameObject);

				if (releaseSound != null)
					AudioManager.Play(releaseSound);
			}
			else
			{
				if (onDropFail != null)
					onDropFail(this.gameObject);

				if (releaseErrorSound != null)
					AudioManager.Play(releaseErrorSound);
			}
		}

		/// <summary>
		/// Moves the world object along with the UI item and recolours outline and arrows from the
		/// placement rule each frame.
		/// </summary>
		protected override void OnDragDropMove(Vector2 delta)
		{
			base.OnDragDropMove (delta);

			if (worldObjectInstance)
			{
				// only apply offset if editor object is fetched from UI
				if (trickState == TrickObjectState.UI_COPY && !offsetEnabled)
				{
					Vector3 pos = transform.position;
					// Lifts the item once by the finger offset so it is not hidden under the
					// finger.
					pos.y += Settings.InitialFingerOffset;
					offsetEnabled = true;

					transform.position = pos;
				}

				Vector3 preViewPos = WorldCamera.Instance.UIToWorldPosition(transform.position) + Settings.EditorObjectPositionOffset;
				worldObjectInstance.transform.position = preViewPos;

				global::CYVATRA.LevelEditor.Tricks.TrickWorldItem behaviour = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();

				// While hovering, the collider centre is shifted in y by (LevelBaseHeight − object
				// y) / scale y so it stays at surface height for overlap tests. Example: base 0,
				// object y 3, scale 1 gives centre.y − 3. The z part matches
				// TranslateColliderStartDrag.
				if (behaviour.TrickData.EnableSurfaceSnapping)
				{
					// adjust world collider accordingly to level height
					Collider col = worldObjectInstance.GetComponent<Collider>();

					if (col is BoxCollider)
					{
						Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<BoxCollider>().center;
						currentCenter.y += (Settings.LevelBaseHeight - worldObjectInstance.transform.position.y) * (1 / worldObjectInstance.transform.localScale.y);
						currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObjectInstance.transform.localScale.z);
						(col as BoxCollider).center = currentCenter;
					}
					else if (col is SphereCollider)
					{
						Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<SphereCollider>().center;
						currentCenter.y += (Settings.LevelBaseHeight - worldObjectInstance.transform.position.y) * (1 / worldObjectInstance.transform.localScale.y);
						currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObjectInstance.transform.localScale.z);
						(col as SphereCollider).center = currentCenter;
					}
					else if (col is CapsuleCollider)
					{
						Vector3 currentCenter = trickItem.EditorTrickPrefab.GetComponent<CapsuleCollider>().center;
						currentCenter.y += (Settings.LevelBaseHeight - worldObjectInstance.transform.position.y) * (1 / worldObjectInstance.transform.localScale.y);
						currentCenter.z -= Settings.EditorObjectPositionOffset.z * (1 / worldObjectInstance.transform.localScale.z);

						(col as CapsuleCollider).center = currentCenter;
					}

				}

				// Red when blocked, white when valid; the last branch is only reached with a
				// negative collision count.
				if (collisionCount > 0 || (trickItem.AllowedPlacementAreas & currentFlags) != currentFlags || currentFlags == 0)
				{
					behaviour.SetOutlineColor(Color.red);

					if (arrows != null)
					{
						for (int i = 0; i < arrows.Length; i++)
						{
							arrows[i].color = new Color(1, 0, 0, 0.9f);
						}
					}
				}
				else if (collisionCount == 0 && (trickItem.AllowedPlacementAreas & currentFlags) == currentFlags )
				{
					behaviour.SetOutlineColor(Color.white);

					if (arrows != null)
					{
						for (int i = 0; i < arrows.Length; i++)
						{
							arrows[i].color = new Color(1, 1, 1, 0.9f);
						}
					}
				}
				else
				{
					Debug.LogError("[LevelEditor] - Collision count is below 0!");
				}
			}
		}

		/// <summary>
		/// Only tricks with surface snapping enabled are snapped; others return NO_SNAP_SUPPORTED
		/// untouched. The world object is set to LevelBaseHeight and gets the Water flag. It is
		/// then tested against the bounds of every other TrickWorldItem in the active editor drop
		/// zone. On overlap a placed item returns to its last positions, while anything else has
		/// its world and UI objects destroyed. Otherwise the UI item's x and y follow the snapped
		/// point, keeping its z.
		/// </summary>
		private SnapState Snap()
		{
			SnapState result = SnapState.NO_SNAP_SUPPORTED;

			global::CYVATRA.LevelEditor.Tricks.TrickWorldItem behaviour = worldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();

			if (behaviour.TrickData.EnableSurfaceSnapping)
			{
				// perform level height snap
				TrickUIItem ui = behaviour.TrickUIItem;
				GameObject go = ui.WorldObjectInstance.gameObject;

				Vector3 surfaceSnapped = go.transform.position;
				surfaceSnapped.y = Settings.LevelBaseHeight;
				go.transform.position = surfaceSnapped;
				ui.UpdateAreaFlags(LevelEditorAreaFlag.Water, true);

				Collider coll = go.GetComponent<Collider>();

				bool intersecting = false;

				global::CYVATRA.LevelEditor.Tricks.TrickWorldItem[] obstacles = levelEditorMenu.ActiveEditorDropZone.GetComponentsInChildren<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();

				for (int i = 0; i < obstacles.Length; i++)
				{
					// Skips the item's own collider, which is also among the drop zone's children.
					if (obstacles[i].GetComponent<Collider>() != coll)
					{
						if (coll.bounds.Intersects(obstacles[i].GetComponent<Collider>().bounds))
						{
							intersecting = true;
							break;
						}
					}
				}

				if (intersecting)
				{
					if (trickState == TrickObjectState.PERSISTENT_OBJECT)
					{
						// put use back to last position
						go.transform.position = behaviour.LastPosition;
						ui.transform.localPosition = ui.LastPosition;
					}
					else
					{
						Destroy(go);
						Destroy(ui.gameObject);
					}

					result = SnapState.FAILURE;
					return result;
				}

				// adjust UI position
				Vector3 uiPos = ui.transform.position;
				Vector3 uiTargetPos = WorldCamera.Instance.WorldToUIPosition(surfaceSnapped);

				uiPos.x = uiTargetPos.x;
				uiPos.y = uiTargetPos.y;

				ui.transform.position = uiPos;

				result = SnapState.SUCCESS;
			}

			return result;
		}


		/// <summary>
		/// Turns the accepted drag copy into a permanent item. The clone is reparented into the
		/// active UI drop zone and takes over the world object. It is snapped and, on success or
		/// when snapping does not apply, becomes PERSISTENT_OBJECT and lowers the palette count. A
		/// failed snap instead undoes the placed-total increment from OnDragDropRelease.
		/// </summary>
		private void CloneAndConfigureTrickElement()
		{
			if (deleteButton)
			{
				deleteButton.transform.parent = this.transform;
				deleteButton.layer = this.gameObject.layer;
			}

			// clone ui element
			GameObject cloned = Instantiate(this.gameObject);
			var clonedItem = cloned.GetComponent<TrickUIItem>();


			if (clonedItem)
			{
				clonedItem.TrickWorldItem = trickItem;
				clonedItem.Original = original;

				Vector3 localPos;
				// The local position and scale read right after Instantiate are reapplied after
				// reparenting, so the reparent does not change them; the position is also stored
				// as the first LastPosition.
				Vector3 localPosUnscaled = cloned.transform.localPosition;
				clonedItem.LastPosition = localPosUnscaled;
				localPos = localPosUnscaled;

				Vector3 localScale = cloned.transform.localScale;

				if (clonedItem.LevelEditorMenu)
				{
					cloned.transform.parent = clonedItem.LevelEditorMenu.ActiveUIDropZone.transform;
				}


				cloned.transform.localPosition = localPos;
				cloned.transform.localScale = localScale;

				if (clonedItem.BoxCollider)
				{
					clonedItem.BoxCollider.enabled = true;
					clonedItem.BoxCollider.size = clonedItem.TrickWorldItem.EditorCollisionBounds;
				}

				if (clonedItem.DragScrollView)
				{
					// A placed item no longer scrolls the palette grid when dragged.
					Destroy(clonedItem.DragScrollView);
				}

				clonedItem.enabled = true;
				// With cloneOnDrag off, later drags move this item instead of cloning it, and
				// clicks can select it.
				clonedItem.cloneOnDrag = false;

				clonedItem.restriction = UIDragDropItem.Restriction.None;

				if (clonedItem.TrickImage)
				{
					clonedItem.TrickImage.enabled = false;
					PushToLayer(clonedItem.TrickImage, cloned, false);
				}

				clonedItem.WorldObjectInstance = WorldObjectInstance;

				global::CYVATRA.LevelEditor.Tricks.TrickWorldItem tickItem = WorldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
				// The world object now reports to the permanent clone, which Snap reads through
				// TrickUIItem.
				tickItem.TrickUIItem = clonedItem;

				clonedItem.CurrentFlags = currentFlags;

				SnapState snap = clonedItem.Snap();

				if (snap == SnapState.SUCCESS || snap == SnapState.NO_SNAP_SUPPORTED)
				{
					clonedItem.TrickState = TrickObjectState.PERSISTENT_OBJECT;
					clonedItem.Original.ChangeAmount(levelEditorMenu.CurrentTrickset, -1);
				}
				else
				{
					// Undoes the placed-total increment made before cloning, as the snap failed.
					levelEditorMenu.CurrentObjectAmount[levelEditorMenu.CurrentTrickset]--;
					levelEditorMenu.CheckEmptyTricksets();
				}

				AdjustBoundary(clonedItem);

				if (clonedItem.WorldObjectInstance)
				{
					global::CYVATRA.LevelEditor.Tricks.TrickWorldItem worldBehaviour = clonedItem.WorldObjectInstance.GetComponent<global::CYVATRA.LevelEditor.Tricks.TrickWorldItem>();
					worldBehaviour.SetOutlineColor(Color.white);

					if (clonedItem.Arrows != null)
					{
						for (int i = 0; i < clonedItem.Arrows.Length; i++)
						{
							clonedItem.Arrows[i].color = new Color(1, 1, 1, 0.9f);
						}
					}
				}

				// The delete button goes to the overlay only when the clone still exists after
				// snapping.
				if (clonedItem.deleteButton && snap != SnapState.FAILURE)
				{
					clonedItem.deleteButton.transform.parent = LevelEditorMenu.SpecialOverlayPanel;
					clonedItem.deleteButton.layer = LevelEditorMenu.SpecialOverlayPanel.gameObject.layer;
				}

				if (onDropSuccess != null && snap != SnapState.FAILURE)
					onDropSuccess(clonedItem.gameObject);
			}
			else
			{
				if (onDropFail != null)
					onDropFail(null);

				Destroy(cloned);
			}
		}

		/// <summary>
		/// Depth 3 keeps the sprite in front while dragging and 2 puts it back; the item's
		/// BoxCollider is re-enabled in both cases.
		/// </summary>
		private void PushToLayer(UISprite image, GameObject go, bool front = true)
		{
			int depth = (!front) ? 2 : 3;

			image.depth = depth;
			Vector3 pos = go.transform.localPosition;
			go.transform.localPosition = pos;

			BoxCollider col = go.GetComponent<BoxCollider>();
			if (col)
				col.enabled = true;
		}

		/// <summary>
		/// Deselects every item in the active UI drop zone; nothing happens without a HUD.
		/// </summary>
		private void DeactivateOtherDeleteButtons()
		{
			if (levelEditorMenu)
			{
				GameObject activeUIZone = levelEditorMenu.ActiveUIDropZone;

				TrickUIItem[] otherItems = activeUIZone.GetComponentsInChildren<TrickUIItem>();

				for (int i = 0; i < otherItems.Length; i++)
				{
					otherItems[i].SetItemSelected(false);
				}
			}
		}

		/// <summary>
		/// Uses the given data if any, else this item's own; with neither, the counts stay
		/// unchanged.
		/// </summary>
		private void InitializeCounter(global::CYVATRA.LevelEditor.Tricks.TrickData item = null)
		{
			global::CYVATRA.LevelEditor.Tricks.TrickData trickItem = (!item) ? this.trickItem : item;

			if (trickItem)
			{
				for (int i = 0; i < count.Count; i++)
				{
					count[i] = trickItem.MaximumAmount;
				}
			}
		}

		/// <summary>
		/// A count of zero or less, or forceZero, desaturates every UISaturation child (inactive
		/// ones included) and blocks copying; otherwise full saturation and copying is allowed.
		/// </summary>
		private void CheckAmountAndToggleStatus(int trickset, bool forceZero = false)
		{
			int countPerTrickIndex = count[trickset];

			bool disableItems = (countPerTrickIndex <= 0);


			// override if select trickset is zero
			if (forceZero)
				disableItems = true;

			UISaturation[] allChildren = this.gameObject.GetComponentsInChildren<UISaturation>(true);

			foreach (var item in allChildren)
			{
				item.Saturation = (!disableItems) ? 1 : 0;
			}

			this.copyingDisabled = (disableItems) ? true : false;
		}
		#endregion


		#region Nested classes

		/// <summary>
		/// UI is a palette entry, UI_COPY a copy being dragged out of the palette,
		/// PERSISTENT_OBJECT an item placed in the level.
		/// </summary>
		public enum TrickObjectState
		{
			UI,
			UI_COPY,
			PERSISTENT_OBJECT
		}

		/// <summary>
		/// Result of Snap: the trick does not snap, snapping succeeded, or it overlapped another
		/// item.
		/// </summary>
		public enum SnapState
		{
			NO_SNAP_SUPPORTED,
			SUCCESS,
			FAILURE
		}
		#endregion
	}
}
