/*
 * Runs a custom (user-built) level. It tracks one finished flag per ordered trickset, starts the
 * edit-mode show instead of the normal one while in test mode, and builds a CustomLevelResult from
 * audience satisfaction and the current score. The flag array is sized once in the constructor, so
 * the level's trickset list must be filled before the controller is created.
 */
using CYVATRA.Level;
using CYVATRA.LevelEditor.Score;
using CYVATRA.Score;
using elbeRo.Singleton;
using CYVATRA.Platform.IAP;
using CYVATRA.Show;
using CYVATRA.GameLogic;
using SpilGames.Unity.Helpers;

namespace CYVATRA.LevelEditor.Level
{
	/// <summary>
	/// Controller used for the CustomLevels
	/// </summary>
	public class CustomLevelController : PlayableLevelController
	{
		#region Constructors
		public CustomLevelController (CustomLevelData level) : base (level)
		{
			this.Level = level;
			
			// One slot per trickset, all false at first; FinishedTrickset sets the slot for the
			// current index.
			finishedTricksets = new bool[level.OrderedTricksets.Count];
		}
		#endregion


		#region Properties
		public CustomLevelData CustomLevel {
			get { return Level as CustomLevelData; }

		}

		public override bool AllowTrickCameraControls {
			get { return !Utilities.IsTestMode; }
		}

		public bool AllTricksetsFinished {
			get {

				// Returns false at the first unfinished slot. With zero tricksets the loop never
				// runs and the result is true.
				for (int i = 0; i < finishedTricksets.Length; i++) {
					if (!finishedTricksets [i]) {
						return false;
					}
				}

				return true;
			}
		}

		#endregion

		#region Variables
		private bool[] finishedTricksets;

		#endregion

		#region Public Methods
		public override void StartShowRuntime ()
		{
			if (Utilities.IsTestMode) {
				// Test mode plays the editor's edit-mode show with this controller rather than the
				// level's own show.
				CurrentShowRuntime = ShowRuntimeManager.StartShow(CYVATRA.LevelEditor.Settings.EditModeShow, this);
			} else {
				base.StartShowRuntime();
			}


		}

		public override PlayableLevelResult GetLevelResult ()
		{
			int stars = GameSettings.GetStarsBySatisfaction (Audience.Instance.Satisfaction);
			int score = LocalPlayer.CurrentPlayerData.ScoreData.CurrentScore;

			// With the coin doubler, for example, a score of 120 is reported as 240.
			if (IAPManager.HasCoinDoubler) {
				score *= 2;
			}
				
			// Success threshold on satisfaction: 50 passes, 49 fails; stars come separately from
			// GameSettings.
			bool success = Audience.Instance.Satisfaction >= 50;
			return new CustomLevelResult(CustomLevel, score, stars, success);
		}

		public override void FinishedTrickset ()
		{
			base.FinishedTrickset ();
			// The base method runs first, then the slot at CurrentTricksetIndex is marked, which
			// AllTricksetsFinished later reads.
			finishedTricksets [CurrentTricksetIndex] = true;
		}
		#endregion



	}
}
