/*
 * Tracks one player's score and running combo. Bonuses that use the multiplier go into
 * pendingPoints through UpdatePoints, which restarts a one-second cooldown and starts a coroutine
 * if none runs. When the cooldown drains, or StopCombo is called, the pending points are added to
 * CurrentScore and the combo resets. Other bonuses add straight to CurrentScore. ResetScore clears
 * everything and kills the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.Utilities;

using CYVATRA.Game;
using CYVATRA.Level;
using CYVATRA.Social;
using UnityEngine;

namespace CYVATRA.Score
{
    public class ScoreData
    {
        public event Action OnComboFinished;
        public event Action<ScoreBonus> OnShowBonus;

        public int CurrentScore { get; set; }
        public float ComboCooldown { get; set; }
        public int CurrentCombo { get; set; }
        public int HighestCombo { get; private set; }

        private int highestPointsInCombo;
        private int pendingPoints;

        private elbeRo.General.Coroutine multiplierUpdateRoutine;

        public void AddBonus(ScoreBonus bonus)
        {
            if (bonus.UseMultiplier)
            {
                UpdatePoints(bonus);
            }
            else
            {
                CurrentScore += bonus.Points;
            }
            
           
            
            // The bonus shown carries the pending combo total rather than its own points, so the
            // message reflects the whole combo. For a bonus without the multiplier, this is
            // whatever is pending from a running combo.
            if (bonus.ShowMessage && OnShowBonus != null)
            {
                bonus.Points = pendingPoints;
                OnShowBonus(bonus);
            }

            if (bonus.ShowComboAchievement)
            {
                AchievementChecker.CheckAndReportComboAchievements(CurrentCombo);
            }
            
            // The bonus goes back to the pool here, so callers must not use it after AddBonus.
            ObjectPoolManager.ReturnObject(bonus);
        }

        public void ResetScore()
        {
            CurrentCombo = 0;
            CurrentScore = 0;
            ComboCooldown = 0;
            pendingPoints = 0;
            highestPointsInCombo = 0;
            HighestCombo = 0;

            if (multiplierUpdateRoutine != null)
            {
                multiplierUpdateRoutine.KillCoroutine();
                multiplierUpdateRoutine = null;
            }
        }

        public void StopCombo()
        {
            if (multiplierUpdateRoutine != null)
            {
                multiplierUpdateRoutine.KillCoroutine();
                multiplierUpdateRoutine = null;
            }

            CurrentCombo = 0;
            highestPointsInCombo = 0;

            CurrentScore += pendingPoints;
            pendingPoints = 0;
        }

        private IEnumerator MultiplierUpdateRoutine()
        {
            // Each frame subtracts the frame time. Each new multiplied bonus sets the cooldown
            // back to 1, so the combo ends one second after the last one.
            while (ComboCooldown > 0)
            {
                ComboCooldown -= Time.deltaTime;
                yield return null;
            }

            CurrentCombo = 0;
            highestPointsInCombo = 0;

            CurrentScore += pendingPoints;
            pendingPoints = 0;
            
            if (OnComboFinished != null)
            {
                OnComboFinished();
            }
            
            multiplierUpdateRoutine = null;
        }

        private void UpdatePoints(ScoreBonus bonus)
        {
            ComboCooldown = 1f;

            if (multiplierUpdateRoutine == null)
            {
                multiplierUpdateRoutine = elbeRo.General.Coroutine.Create(MultiplierUpdateRoutine());
            }

            PlayableLevelController levelController = LevelManager.CurrentLevelController;

            CurrentCombo = Mathf.Clamp(CurrentCombo + 1, 0, levelController.MaxComboAmount);
            HighestCombo = Mathf.Max(CurrentCombo, HighestCombo);
            highestPointsInCombo = Mathf.Max(highestPointsInCombo, bonus.Points);

            // The multiplier applies to the largest bonus seen in the combo, not the current one.
            // With points 10 then 5, and a level allowing a combo of at least 3, the second step
            // adds round(2.26 * 10) = 23.
            int comboPoints = Mathf.RoundToInt(ScoreManager.GetComboMultiplier(CurrentCombo) * highestPointsInCombo);
            pendingPoints = Mathf.Clamp(pendingPoints + comboPoints, 0, levelController.MaxComboScore);
        }
    }
}
