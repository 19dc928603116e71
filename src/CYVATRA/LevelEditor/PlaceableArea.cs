using UnityEngine;

namespace CYVATRA.LevelEditor
{
	/// <summary>
	/// A trigger zone of the arena in which tricks may be placed. A dragged trick gains the
	/// area's flag while it overlaps the zone and loses it on leaving.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Placeable Area")]
	public sealed class PlaceableArea : MonoBehaviour
	{
		[SerializeField]
		private LevelEditorAreaFlag areaFlag = LevelEditorAreaFlag.Water;

		/// <summary>
		/// Shown while the area is highlighted as a drop target, hidden otherwise.
		/// </summary>
		[SerializeField]
		private GameObject highlight;

		public LevelEditorAreaFlag AreaFlag
		{
			get { return areaFlag; }
		}

		public void ToggleHighlightArea(bool enable)
		{
			if (highlight)
			{
				NGUITools.SetActive(highlight, enable);
			}
		}
	}
}
