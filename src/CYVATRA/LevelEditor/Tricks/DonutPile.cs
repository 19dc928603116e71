/*
 * Stacks donutAmount copies of the trick prefab, each shifted from the placement position by a
 * multiple of offset.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Show.Tricks;

namespace CYVATRA.LevelEditor.Tricks
{
    [AddComponentMenu("CYVATRA/LevelEditor/Tricks/Level Editor Donut Pile")]
	public sealed class DonutPile : TrickData
	{
		[SerializeField]
		int donutAmount = 3;
		[SerializeField]
		Vector3 offset = new Vector3(0, 2, 0);
		public override List<TricksetElement> GetElements (Vector3 position) {
			List<TricksetElement> result = new List<TricksetElement> ();
			
			for (int i = 0; i < donutAmount; i++) {
				TricksetElement newElement = new TricksetElement ();
				// With the default offset (0,2,0) and an amount of 3, the y offsets are +0, +2 and
				// +4. An amount of 0 returns an empty list.
				newElement.Position = position + (i * offset);
				newElement.Scale = trickScale;
				newElement.Prefab = trickPrefab;
				result.Add (newElement);
				
			}
			return result;
		}
		
	}
}
