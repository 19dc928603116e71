using UnityEngine;

namespace CYVATRA.Show.Conditions
{
	/// <summary>
	/// True while the level has a trickset after the current one.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Has Next Trickset")]
	public sealed class HasNextTrickset : AbstractShowCondition
	{
		public override bool Validate()
		{
			return Runtime.LevelController.HasNextTrickset;
		}
	}
}
