using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Puts the level's arena into the scene and lets the audience come in with the level's
	/// starting satisfaction (PlayableLevelData.AudienceSatisfaction).
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Spawn Arena")]
	public sealed class SpawnArena : AbstractShowAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Runtime.LevelController.SpawnArena();
			MonoBehaviourSingleton<Audience>.Instance.Satisfaction = Runtime.LevelController.Level.AudienceSatisfaction;
		}
	}
}
