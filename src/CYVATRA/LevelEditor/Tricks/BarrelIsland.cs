/*
 * Builds the elements for a barrel island trick: the main trick prefab at the placement position,
 * followed by barrelAmount barrel elements. Each barrel sits at the position plus its entry in
 * barrelOffsets and uses barrelScale.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Show.Tricks;

namespace CYVATRA.LevelEditor.Tricks
{
    [AddComponentMenu("CYVATRA/LevelEditor/Tricks/Level Editor Barrel Island")]
	public sealed class BarrelIsland : TrickData
	{
		[SerializeField]
		GameObject barrelPrefab;
		[SerializeField]
		Vector3 barrelScale;
		[SerializeField]
		List<Vector3> barrelOffsets;
		[SerializeField]
		int barrelAmount = 3;


		public override List<TricksetElement> GetElements (Vector3 position) {

			List<TricksetElement> result = new List<TricksetElement> ();
			TricksetElement newElement = new TricksetElement ();
			newElement.Prefab = trickPrefab;
			newElement.Scale = trickScale;
			newElement.Position = position;
			
			result.Add (newElement);

			// barrelOffsets must hold at least barrelAmount entries, or the index read throws.
			// With the default of 3, the result has 4 elements. Unlike the base class,
			// positionOffset and trickRotation are not applied here.
			for (int i = 0; i < barrelAmount; i++) {
				newElement = new TricksetElement ();
				newElement.Prefab = barrelPrefab;
				newElement.Scale = barrelScale;
				newElement.Position = position + barrelOffsets[i];
                
				result.Add (newElement);

			}

			return result;

		}
		
	}
}
