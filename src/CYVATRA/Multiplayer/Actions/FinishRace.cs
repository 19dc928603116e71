using elbeRo.StateMachine.Parameters;
using CYVATRA.Score;
using CYVATRA.Show.Actions;
using UnityEngine;

namespace CYVATRA.Multiplayer.Actions
{
    /// <summary>
    /// Action that ends a party for both dolphins, before its result is taken: running combos
    /// end, the ghost gets its recorded score, and the player's recorded party
    /// (<see cref="CreateNewGhostData"/>) gets the player's score and is saved on the device
    /// (<see cref="Utilities.SaveNewGhostData"/>) as a ghost to race later.
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Finish Race")]
    public class FinishRace : AbstractShowAction
    {
        [SerializeField]
        private InstanceParameter ghostData;

        public override void OnStateEnter() {
            base.OnStateEnter();
            ScoreManager.StopCombos();
            GhostManager.CurrentGhostPlayerData.ScoreData.CurrentScore = GhostManager.CurrentGhostData.Score;

            GhostData data = (GhostData)ghostData.Value;
            data.Score = LocalPlayer.CurrentPlayerData.ScoreData.CurrentScore;
            Utilities.SaveNewGhostData(data, Runtime.LevelController.Level.name + "_" + data.Side + "_" + data.Username, string.Empty, false);
        }
    }
}
