using elbeRo.Utilities;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Loads the scene the level is played in (PlayableLevelData.Scene). The show lives on across
	/// the load; the action is finished once the scene is there.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Load Level Scene")]
	public sealed class LoadLevelScene : AbstractShowAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			IsFinished = false;
			SceneUtility.LoadScene(Runtime.LevelController.Level.Scene, sceneName => IsFinished = true);
		}
	}
}
