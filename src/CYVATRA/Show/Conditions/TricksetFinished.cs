using UnityEngine;

namespace CYVATRA.Show.Conditions
{
	/// <summary>
	/// True once every objective of the current trickset is done.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Trickset Finished")]
	public sealed class TricksetFinished : AbstractShowCondition
	{
		public override bool Validate()
		{
			return Runtime.LevelController.CurrentObjectives != null && Runtime.LevelController.CurrentTricksetFinished;
		}
	}
}
