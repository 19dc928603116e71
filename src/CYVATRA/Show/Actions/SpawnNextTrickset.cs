using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Spawns the level's next trickset. The action is finished once the trickset is active and
	/// its objectives run.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Spawn Next Trickset")]
	public sealed class SpawnNextTrickset : AbstractShowAction
	{
		[SerializeField]
		private BoolParameter tween = true;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			IsFinished = false;
			Runtime.LevelController.SpawnNextTrickset(tween.Value, trickset => IsFinished = true);
		}
	}
}
