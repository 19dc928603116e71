using System.IO;
using System.Linq;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Game;
using CYVATRA.Multiplayer.Score;
using CYVATRA.Show;
using CYVATRA.World;
using Newtonsoft.Json;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// The player's multiplayer choices (kept in PlayerPrefs), the two players of the running
    /// party, and reading and writing ghost recordings.
    /// </summary>
    public static class Utilities
    {
        private const string playerSideKey = "MultiplayerSide";
        private const string usernameKey = "MultiplayerUsername";
        private const string ghostEnabledKey = "MultiplayerGhostEnabled";
        private const string levelIndexKey = "CurrentMultiplayerLevel";

        /// <summary>
        /// Folder of the ghost recordings saved on this device.
        /// </summary>
        private static string GhostFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "Ghosts"); }
        }

        /// <summary>
        /// The side the local player swims on; the ghost takes the other. Left until chosen.
        /// </summary>
        public static Side CurrentPlayerSide
        {
            get { return (Side)PlayerPrefsManager.GetInt(playerSideKey, (int)Side.Left); }
            set { PlayerPrefsManager.SetInt(playerSideKey, (int)value); }
        }

        /// <summary>
        /// The stored name; a random one is generated and stored on first use.
        /// </summary>
        public static string Username
        {
            get
            {
                string username = PlayerPrefsManager.GetString(usernameKey);
                if (string.IsNullOrEmpty(username))
                {
                    username = GenerateRandomUsername();
                    PlayerPrefsManager.SetString(usernameKey, username);
                }
                return username;
            }
        }

        /// <summary>
        /// Whether recorded ghosts are raced; otherwise a dummy ghost is used. On until switched off.
        /// </summary>
        public static bool GhostEnabled
        {
            get { return PlayerPrefsManager.GetBool(ghostEnabledKey, true); }
            set { PlayerPrefsManager.SetBool(ghostEnabledKey, value); }
        }

        /// <summary>
        /// The players of the running party, set when its show starts.
        /// </summary>
        public static PlayerData LeftPlayer { get; set; }
        public static PlayerData RightPlayer { get; set; }

        public static MultiplayerWorld MultiplayerWorld
        {
            get { return WorldDatabase.GetWorldsOfType<MultiplayerWorld>().FirstOrDefault(); }
        }

        /// <summary>
        /// Index of the chosen level in MultiplayerWorld.LevelDataList, 0 until one is chosen.
        /// </summary>
        public static int CurrentMultiplayerLevelIndex
        {
            get { return PlayerPrefsManager.GetInt(levelIndexKey, 0); }
        }

        /// <summary>
        /// The coins a player wins with the given result (<see cref="Settings.MatchCoinRewards"/>).
        /// </summary>
        public static int GetMatchCoinReward(MatchResult result)
        {
            int[] rewards = Settings.MatchCoinRewards;
            return (int)result < rewards.Length ? rewards[(int)result] : 0;
        }

        /// <summary>
        /// The localized default name with four random digits, e.g. "Player4711".
        /// </summary>
        public static string GenerateRandomUsername()
        {
            return Localizer.Get("DefaultUsername") + Random.Range(1000, 10000);
        }

        /// <summary>
        /// Reads a ghost from its JSON text. Null for a missing or empty asset, text that is no
        /// ghost, or a recording of another multiplayer version.
        /// </summary>
        public static GhostData LoadGhostData(TextAsset recording)
        {
            if (recording == null || string.IsNullOrEmpty(recording.text))
            {
                return null;
            }

            GhostData data;
            try
            {
                data = JsonConvert.DeserializeObject<GhostData>(recording.text);
            }
            catch (JsonException e)
            {
                Debug.LogWarning("Ghost data " + recording.name + " could not be read: " + e.Message);
                return null;
            }

            if (data != null && data.MultiplayerVersion != Settings.Version)
            {
                Debug.LogWarning(string.Format("Ghost data {0} has version {1}, expected {2}", recording.name, data.MultiplayerVersion, Settings.Version));
                return null;
            }
            return data;
        }

        /// <summary>
        /// Writes the ghost as JSON to Ghosts/Ghost_[fileNameAddition].json under the persistent
        /// data path and returns the file's path. Unless overwrite is set, an existing file is kept
        /// and the new one gets a number (Ghost_[fileNameAddition]_2.json...). A non-empty cloudKey
        /// also stores the JSON in CloudSave under that key.
        /// </summary>
        public static string SaveNewGhostData(GhostData data, string fileNameAddition, string cloudKey, bool overwrite)
        {
            string json = JsonConvert.SerializeObject(data);
            Directory.CreateDirectory(GhostFolder);

            string path = Path.Combine(GhostFolder, "Ghost_" + fileNameAddition + ".json");
            for (int i = 2; !overwrite && File.Exists(path); i++)
            {
                path = Path.Combine(GhostFolder, "Ghost_" + fileNameAddition + "_" + i + ".json");
            }
            File.WriteAllText(path, json);

            if (!string.IsNullOrEmpty(cloudKey))
            {
                CloudSave.SetString(cloudKey, json);
            }

            Debug.Log("Saved ghost data to " + path);
            return path;
        }

        /// <summary>
        /// Deletes every ghost recording saved on this device.
        /// </summary>
        public static void ClearSavedGhostData()
        {
            if (Directory.Exists(GhostFolder))
            {
                Directory.Delete(GhostFolder, true);
            }
        }
    }
}
