/*
 * Builds the elements for a bowling platform: the platform prefab at the placement position,
 * followed by pinAmount pin elements placed at the position plus their offsets.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Show.Tricks;
using CYVATRA.LevelEditor.Tricks;

namespace CYVATRA.LevelEditor.Tricks
{
    [AddComponentMenu("CYVATRA/LevelEditor/Tricks/Level Editor Bowling Platform")]
	public sealed class BowlingPlatform : TrickData
	{
		#region Variables
		[SerializeField]
		GameObject pinPrefab;
		[SerializeField]
		List<Vector3> pinOffsets;
		[SerializeField]
		int pinAmount = 3;
		#endregion

		public override List<TricksetElement> GetElements (Vector3 position) {

			List<TricksetElement> result = new List<TricksetElement> ();
			TricksetElement newElement = new TricksetElement ();
			newElement.Prefab = trickPrefab;
			newElement.Scale = trickScale;
			newElement.Position = position;
			
			result.Add (newElement);

			// pinOffsets needs at least pinAmount entries, or the index read throws. Pin elements
			// are given only a prefab and a position.
			for (int i = 0; i < pinAmount; i++) {
				newElement = new TricksetElement ();
				newElement.Position = position + pinOffsets[i];
                newElement.Prefab = pinPrefab;
				result.Add (newElement);

			}
			return result;
		}
		
	}
}
