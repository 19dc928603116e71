/*
 * Component on a trick placed in the editor world. In Awake it appends the shared ColoredOutline
 * material to each listed mesh's renderer and keeps that renderer's own instance. HighlightMesh
 * and SetOutlineColor then change colors on those instances. The trigger callbacks act only while
 * this item's TrickUIItem is the active dragged object. They count overlaps with other trick world
 * items into CollisionCount and report entering or leaving placeable areas through
 * UpdateAreaFlags, so TrickUIItem must be assigned before a drag begins.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.General;
using CYVATRA.LevelEditor.UI.DragDrop;

namespace CYVATRA.LevelEditor.Tricks
{
	/// <summary>
	/// Represents a trick prefab placed in the level editor
	/// </summary>
	[AddComponentMenu ("CYVATRA/LevelEditor/Tricks/Level Editor Trick World Item")]
	public sealed class TrickWorldItem : CachedMonoBehaviour
	{
		#region Variables
		[SerializeField]
		GameObject[] meshes;
		/// <summary>
		/// One outline material per entry in meshes, matched by index; HighlightMesh and
		/// SetOutlineColor assume Awake has filled it.
		/// </summary>
		Material[] coloredOutlines;
		TrickData trickData;
		TrickUIItem trickUIItem;
		Vector3 lastPosition;
		Color baseOutlineColor;
		Color baseHighlightColor;
		#endregion

		#region Properties
		public TrickData TrickData {
			get { return trickData; }
			set { trickData = value; }
		}

		public TrickUIItem TrickUIItem {
			get { return trickUIItem; }
			set { trickUIItem = value; }
		}

		public Vector3 LastPosition {
			get { return lastPosition; }
			set { lastPosition = value; }
		}
		#endregion


		#region MonoBehaviours

		protected override void Awake()
		{
			base.Awake();

			// Builds the outline set only once; every entry in meshes needs a Renderer.
			if (meshes != null && coloredOutlines == null)
			{
				coloredOutlines = new Material[meshes.Length];
				for (int i = 0; i < meshes.Length; i++)
				{
					GameObject mesh = meshes[i];

					Renderer renderer = mesh.GetComponent<Renderer>();
					Material[] materials = renderer.materials;
					// One extra slot so the outline becomes the last material, after the mesh's
					// existing ones.
					Material[] newMaterials = new Material[materials.Length + 1];
					
					for (int j = 0; j < materials.Length; j++) {
						newMaterials [j] = materials [j];
					}

					newMaterials[materials.Length] = LevelEditor.Settings.ColoredOutline;
					renderer.materials = newMaterials;
					// Reading back through renderer.materials gives this renderer's own material
					// instance, so later SetColor calls do not alter the shared Settings material.
					coloredOutlines[i] = renderer.materials[materials.Length];
				}

				// The base colors are taken from the shared material, so highlighting keeps their
				// RGB and only switches alpha.
				baseOutlineColor = LevelEditor.Settings.ColoredOutline.GetColor("_OutlineColor");
				baseHighlightColor = LevelEditor.Settings.ColoredOutline.GetColor("_HighlightColor");

			}
		}

		#endregion

		#region Public Methods

		public void HighlightMesh (bool enable)
		{

			if (meshes != null) {

				// Only alpha changes: enable gives alpha 1, disable gives 0, and the RGB stays at
				// the stored base.
				Color newOutlineColor = new Color(baseOutlineColor.r, baseOutlineColor.g, baseOutlineColor.b, enable == true ? 1 : 0);
				Color newHighlightColor = new Color(baseHighlightColor.r, baseHighlightColor.g, baseHighlightColor.b, enable == true ? 1 : 0);

				for (int i = 0; i < meshes.Length; i++)
				{
					GameObject mesh = meshes[i];

					coloredOutlines[i].SetColor("_OutlineColor", newOutlineColor);
					coloredOutlines[i].SetColor("_HighlightColor", newHighlightColor); 
					mesh.GetComponent<Renderer>().materials[mesh.GetComponent<Renderer>().materials.Length - 1] = coloredOutlines[i];
				}

			}

		}

		public void SetOutlineColor (Color color)
		{

			if (meshes != null) {
				for (int i = 0; i < meshes.Length; i++) {
					GameObject mesh = meshes [i];
					coloredOutlines [i].SetColor ("_OutlineColor", color);
					mesh.GetComponent<Renderer> ().materials [mesh.GetComponent<Renderer> ().materials.Length - 1] = coloredOutlines [i];

				}
			}


		}

		#endregion

		#region Private Methods
		public void OnTriggerEnter (Collider other)
		{
			// The trick world item is looked up on the other collider's object and then its
			// parents, so colliders on child objects count for their item.
			TrickWorldItem item = other.gameObject.GetComponent<TrickWorldItem> ();

			if (item == null) {
				item = other.gameObject.GetComponentInParent<TrickWorldItem> ();
			}
			
			// Overlaps are ignored unless this item's own UI item is the one currently being
			// dragged.
			if (TrickUIItem.ActiveDraggedObject == null || TrickUIItem.ActiveDraggedObject != trickUIItem) {
				return;
			}

			//Check if we don't collide with an WorldItem for
			if (item) {
				// Unity calls this once per overlapping collider pair, so an item with two
				// colliders adds two.
				trickUIItem.CollisionCount++;						
			}

			// Placeable areas are read only from the collider's own object, not from its parents.
			PlaceableArea area = other.GetComponent<PlaceableArea> ();
			if (area) {
				trickUIItem.UpdateAreaFlags (area.AreaFlag, true);
			}
		}

		public void OnTriggerExit (Collider other)
		{
			TrickWorldItem item = other.gameObject.GetComponent<TrickWorldItem> ();
			if (item == null) {
				item = other.gameObject.GetComponentInParent<TrickWorldItem> ();
			}

			if (TrickUIItem.ActiveDraggedObject == null || TrickUIItem.ActiveDraggedObject != trickUIItem) {
				return;
			}

			//Check if we don't collide with an WorldItem for
			if (item) {
				// Clamped at 0 because an exit can arrive without a counted enter, such as an
				// overlap that began before the drag started.
				trickUIItem.CollisionCount = Mathf.Max (trickUIItem.CollisionCount - 1, 0);
			}

			PlaceableArea area = other.GetComponent<PlaceableArea> ();
			if (area) {
				// Passing false tells the UI item that the area was left.
				trickUIItem.UpdateAreaFlags (area.AreaFlag, false);
			}
		}

		#endregion		


	}
}
