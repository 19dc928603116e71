using CYVATRA.Tutorial;
using UnityEngine;

namespace CYVATRA.Show.Conditions
{
	/// <summary>
	/// True when the current trickset holds a tutorial (GestureAction), whose trigger the show
	/// waits for before it goes on.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Has Tutorial")]
	public sealed class HasTutorial : AbstractShowCondition
	{
		public override bool Validate()
		{
			Trickset trickset = Runtime.LevelController.CurrentTrickset;
			return trickset && trickset.GetComponentInChildren<GestureAction>();
		}
	}
}
