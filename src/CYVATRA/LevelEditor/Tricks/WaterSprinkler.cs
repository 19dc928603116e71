using UnityEngine;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Show.Tricks;

namespace CYVATRA.LevelEditor.Tricks
{
    [AddComponentMenu("CYVATRA/LevelEditor/Tricks/Level Editor Water Sprinkler")]
	public sealed class WaterSprinkler : TrickData
	{
		[SerializeField]
		GameObject ballPrefab;
		[SerializeField]
		Vector3 ballPosition;
		[SerializeField]
		Vector3 ballScale = Vector3.one;

		/// <summary>
		/// This always returns two elements: the sprinkler at the position and the ball at
		/// ballPosition relative to it. Neither gets a rotation.
		/// </summary>
		public override List<TricksetElement> GetElements (Vector3 position) {

			List<TricksetElement> result = new List<TricksetElement> ();
			TricksetElement newElement = new TricksetElement ();
			newElement.Position = position;
			newElement.Scale = trickScale;
			newElement.Prefab = trickPrefab;

			result.Add (newElement);

			TricksetElement ball = new TricksetElement ();
			ball.Prefab = ballPrefab;
			ball.Position = position + ballPosition;
			ball.Scale = ballScale;
			result.Add (ball);

			return result;
		}
		
	}
}
