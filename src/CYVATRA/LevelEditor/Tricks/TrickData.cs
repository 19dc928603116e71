/*
 * ScriptableObject describing a trick that can be placed in the level editor. It holds the editor
 * prefab, icon, collision bounds, placement limits and unlock level. GetElements turns a placement
 * point into the TricksetElements the level stores, and subclasses override it to add extra parts.
 * The purchase state is kept through CloudSave, keyed by the trick id.
 */
using UnityEngine;
using CYVATRA.Show.Tricks;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Level;
using CYVATRA.LevelEditor.UI.DragDrop;
using elbeRo.Attributes;
using CYVATRA.UI;

namespace CYVATRA.LevelEditor.Tricks
{
    [System.Serializable]
	[AddComponentMenu ("CYVATRA/LevelEditor/Tricks/Level Editor Trick Data")]
	public class TrickData : ScriptableObject
	{

		#region Properties

		public int Id {
			get { return id; }
		}

		public bool IsBought {
			get {
				// The key is "TrickItemBought" plus the id, so two tricks sharing an id share one
				// bought flag. The read merge ORs the local and cloud values, defaulting to false.
				return CloudSave.GetBool("TrickItemBought" + id, (local, cloud) => (local || cloud), false);
			}
			set {
				// The write merge ORs the target value with the cloud value under the same key.
				CloudSave.SetBool("TrickItemBought" + id, value, (target, cloud) => (target || cloud));
			}
		}

		public RegularLevelData LevelToUnlock {
			get { return levelRequirement; }
		}

		public GameObject EditorTrickPrefab {
			get { return editorTrickPrefab; }
		}

		public SerializedSprite Image {
			get { return image; }
		}

		public Vector2 EditorCollisionBounds {
			get { return editorCollisionBounds; }
		}

		public int MaximumAmount {
			get { return maximumAmount; }
		}

		public LevelEditorAreaFlag AllowedPlacementAreas {
			get { return allowedPlacementAreas; }
			set { allowedPlacementAreas = value; }
		}

		public TrickUIItem Original { get; set; }

		public bool EnableSurfaceSnapping {
			get { return enableSurfaceSnapping; }
			set { enableSurfaceSnapping = value; }
		}

		public float BonusTime {
			get { return bonusTime; }
			set { bonusTime = value; }
		}

		public bool IsTrick {
			get { return isTrick; }
		}

		#endregion


		#region Variables
		[SerializeField]
		int id;
		[VerifyNotNull, SerializeField]
		GameObject editorTrickPrefab;
		[VerifyNotNull, SerializeField]
		SerializedSprite image;
		[VerifyNotNull, SerializeField]
		Vector2 editorCollisionBounds;
		[SerializeField]
		int maximumAmount;
		[EnumFlagMask, SerializeField]
		LevelEditorAreaFlag allowedPlacementAreas = (LevelEditorAreaFlag)(-1);
		[SerializeField]
		bool enableSurfaceSnapping;
		[SerializeField]
		RegularLevelData levelRequirement;

		[VerifyNotNull, SerializeField]
		protected GameObject trickPrefab;
		[SerializeField]
		protected Vector3 trickScale = Vector3.one;
		[SerializeField]
		protected Vector3 trickRotation;
		[SerializeField]
		protected Vector3 positionOffset;
		[SerializeField]
		protected float bonusTime = 1f;
		[SerializeField]
		protected bool isTrick = true;

		#endregion


		/// <summary>
		/// Produces a single element. For example, a position of (2,0,0) with a positionOffset of
		/// (0,1,0) places it at (2,1,0), with the serialized scale and the Euler rotation of
		/// trickRotation.
		/// </summary>
		public virtual List<TricksetElement> GetElements (Vector3 position) {

			List<TricksetElement> result = new List<TricksetElement> ();
			TricksetElement newElement = new TricksetElement ();
			newElement.Position = position + positionOffset;
			newElement.Scale = trickScale;
			newElement.Rotation = Quaternion.Euler (trickRotation);
			newElement.Prefab = trickPrefab;
			result.Add (newElement);


			return result;
		}
	}
}
