using elbeRo.StateMachine.Parameters;
using elbeRo.UI.Window;
using elbeRo.Utilities;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Leaves the show for the scene and menu its parameters name (as FinishTestModeShow sets
	/// them): the loading screen covers the scene load, then the menu comes. Finished once the
	/// menu is there.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Leave Show")]
	public sealed class LeaveShow : AbstractShowAction
	{
		[SerializeField]
		private StringParameter scene;
		[SerializeField]
		private StringParameter menu;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			IsFinished = false;
			string sceneName = scene.Value;
			string menuName = menu.Value;
			MenuManager.Instance.ActivateMenu("LoadingScreen", () =>
			{
				SceneUtility.LoadScene(sceneName, loaded =>
				{
					MenuManager.Instance.ActivateMenu(menuName, null, MenuDeactivationType.Deactivate);
					IsFinished = true;
				});
			}, MenuDeactivationType.Deactivate);
		}
	}
}
