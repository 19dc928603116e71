using UnityEngine;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using elbeRo.StateMachine.Parameters;
using CYVATRA.LevelEditor.UI.Dialogues;
using elbeRo;
using CYVATRA.Level;
using CYVATRA.Show.Actions;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.Show.Actions;
using CYVATRA.ThirdParty;
using CYVATRA.LevelEditor.UI;

namespace CYVATRA.LevelEditor.Show.Actions
{
	/// <summary>
	/// Overrides the finishedLevelShow to check if we don't go back to the editor or try again but share the level.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Finish Test Mode")]
	public class FinishTestModeShow : AbstractShowAction
	{
		//States
		//One of them is set trough the show

		[SerializeField]
		private StringParameter nextMenu;
		[SerializeField]
		private StringParameter nextScene;

		public override void OnStateEnter ()
		{
			base.OnStateEnter ();

			// This is cleared on every entry, so the state waits until a dialogue choice sets it
			// again.
			IsFinished = false;

			// Completion is tracked as soon as test play ends, before the player picks an option.
			SpilCYVATRA.Instance.TrackLevelEvent(SpilCYVATRA.LevelEventType.LevelCompleted, Runtime.LevelController.Level);

			TestModeFinishedDialogue.Instance.Show (CustomShowPlayLevelAgain, CustomShowEditLevel, CustomShowShareLevel);
		}

		void CustomShowPlayLevelAgain ()
		{
			// Restart leaves IsFinished false, because the level reloads instead of moving to the
			// next menu.
			LevelManager.RestartLevel ();
		}

		void CustomShowEditLevel ()
		{
			nextMenu.Value = "LevelEditor";
			nextScene.Value = "LevelEditor";
			IsFinished = true;
		}

		void CustomShowShareLevel ()
		{
			// Sharing only proceeds when the current menu is a CustomLevelHUD. Otherwise nothing
			// changes and the state stays unfinished.
			CustomLevelHUD hud = MenuManager.Instance.CurrentMenu as CustomLevelHUD;
			if (hud != null) {
				hud.HideAllTicks ();
				nextMenu.Value = "LevelEditorNew";
				nextScene.Value = "MainMenu";
				// The targets are set first, but the state finishes only when the share callback
				// runs.
				Utilities.ShareLevel (delegate
				{
					IsFinished = true;
				});
			}
		}


	}
}
