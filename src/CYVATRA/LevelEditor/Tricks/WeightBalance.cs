using UnityEngine;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Show.Tricks;

namespace CYVATRA.LevelEditor.Tricks
{
	/// <summary>
	/// Represents a weight balance, placed at the snapped position plus its snapping offset.
	/// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/Tricks/Level Editor Donut Pile")]
	public sealed class WeightBalance : TrickData
	{
		[SerializeField]
		Vector3 snappingOffset;

		/// <summary>
		/// This matches TrickData.GetElements except that snappingOffset is used instead of
		/// positionOffset. For example, a snapped position (1,0,0) with offset (0,0.5,0) gives
		/// (1,0.5,0).
		/// </summary>
		public override List<TricksetElement> GetElements (Vector3 position) {
			List<TricksetElement> result = new List<TricksetElement> ();
			TricksetElement newElement = new TricksetElement ();
			newElement.Position = position + snappingOffset;
			newElement.Scale = trickScale;
			newElement.Rotation = Quaternion.Euler (trickRotation);
			newElement.Prefab = trickPrefab;
			result.Add (newElement);
			return result;
		}
		
	}
}
