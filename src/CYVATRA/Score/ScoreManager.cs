/*
 * Static registry that maps each PlayerData to its ScoreData, creating entries on first lookup,
 * plus a cached table of combo multipliers. Registering an existing player resets its score
 * instead of replacing the object, so held references stay valid. ResetScore resets each ScoreData
 * and then empties the map.
 */
using elbeRo.Pooling;
using elbeRo.Utilities;
using CYVATRA.Level;
using System;
using System.Collections.Generic;

using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Platform;
using CYVATRA.Game;

namespace CYVATRA.Score
{
    [AddComponentMenu("CYVATRA/Score/ScoreManager")]
    public static class ScoreManager
    {
        private static Dictionary<PlayerData, ScoreData> playerScores = new Dictionary<PlayerData, ScoreData>();

        private static List<float> multiplierLookupTable;

        public static void RegisterPlayer(PlayerData player)
        {
            if (playerScores.ContainsKey(player))
            {
                playerScores[player].ResetScore();
            }
            else
            {
                playerScores[player] = new ScoreData();
            }
        }

        public static void RemovePlayer(PlayerData player)
        {
            if (playerScores.ContainsKey(player))
            {
                playerScores.Remove(player);
            }
        }

        public static ScoreData GetScore(PlayerData player)
        {
            if (!playerScores.ContainsKey(player))
            {
                RegisterPlayer(player);
            }

            return playerScores[player];
        }

        public static void AddScore(ScoreBonus score, PlayerData player)
        {
            if (!playerScores.ContainsKey(player))
            {
                RegisterPlayer(player);
            }

            playerScores[player].AddBonus(score);
        }

        public static void StopCombos()
        {
            foreach (var playerScore in playerScores.Values)
            {
                playerScore.StopCombo();
            }
        }

        public static float GetComboMultiplier(int currentCombo)
        {
            // Combos index the table from 0 to MaxComboAmount - 1; a combo above that reuses the
            // last value.
            int index = Mathf.Clamp(currentCombo, 0, LevelManager.CurrentLevelController.MaxComboAmount - 1);

            // Fill lookup table.
            if (multiplierLookupTable == null)
            {
                multiplierLookupTable = new List<float>();

                // Entry i is sqrt(i^2.35), that is i^1.175, giving 0, 1, about 2.26 for 2 and
                // about 3.64 for 3. The first ten entries are built at once and later ones on
                // demand.
                for (int i = 0; i < 10; i++)
                {
                    multiplierLookupTable.Add(Mathf.Sqrt(Mathf.Pow(i, 2.35f)));
                }
            }

            // The table is shared across levels and only grows, so a level with a larger
            // MaxComboAmount extends it.
            if (multiplierLookupTable.Count <= index)
            {
                for (int i = multiplierLookupTable.Count; i <= index; i++)
                {
                    multiplierLookupTable.Add(Mathf.Sqrt(Mathf.Pow(i, 2.35f)));
                }
            }

            return multiplierLookupTable[index];
        }

        public static void ResetScore()
        {
            foreach (var playerScore in playerScores)
            {
                playerScore.Value.ResetScore();
            }

            playerScores.Clear();
        }
    }
}
