using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.Database;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Attributes;
using CYVATRA.Level;
using CYVATRA.World;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.World;
using CYVATRA.LevelEditor.CloudStorage;

namespace CYVATRA.LevelEditor
{
    /// <summary>
    /// A set of important static variables to be used across the Level Editor
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/Settings")]
    public class Settings : ScriptableObject
    {
        ///<summary>Static instance to be used to locate this prefab from Resources</summary>
        private static Settings instance;

        ///<summary>Static setter and getter of the static instance Settings</summary>
        public static Settings Instance
        {
            get
            {
                if (!instance) 
                {
                    instance = Resources.Load<Settings>("LevelEditorSettings");
                }
                return instance;
            }
        }

        //General Settings
        [Header("General Settings")]
        [SerializeField] private int version = 1;

        [SerializeField] private float maximumLoadingTime = 30f;
        [SerializeField] public int maximumObjectAmount = 20;

        [SerializeField] private float levelBaseHeight = 50f;

        [SerializeField] private float initialFingerOffset = 10f;

        [SerializeField] Dictionary<int, int> rewardsTable = new Dictionary<int, int>()
            {
                {5, 1000},
                {25, 2500},
                {50, 5000}
            };

        public enum CloudService { None, Parse }

        [SerializeField] bool useAdForLevelCreation = false;

        [SerializeField] CloudService cloudService = CloudService.None;

        [Serializable]
        public struct WorldImage
        {
            public string name;
            public SerializedSprite worldIcon;
        }

        [SerializeField] AnimationCurve audioDuckingCurve;

        [SerializeField] AnimationCurve audioUnduckingCurve;

        [Header("Editor Assets")]
        [VerifyNotNull] [SerializeField] ShowSettings editModeShow;

        ///<summary> a list of all tricks</summary>
        [SerializeField] private List<TrickData> tricks;

        /// <summary>
        /// static getter for the tricks
        /// </summary>
        public static List<TrickData> Tricks
        {
            get { return Instance.tricks; }
            private set { Instance.tricks = value; }
        }

        public static TrickData GetTrickItemByID(int id)
        {
            for (int i = 0; i < Tricks.Count; i++)
            {
                if (Tricks[i].Id == id) return Tricks[i];
            }
            return null;
        }

        [SerializeField] List<WorldImage> worlds;

        [SerializeField] GameObject coinCollectObjective;

        public static GameObject CoinCollectObjective
        {
            get
            {
                return Instance.coinCollectObjective;
            }
        }

        public static List<WorldImage> Worlds
        {
            get
            {
                return Instance.worlds;
            }
        }

        [Header("Editor UI settings")]
        [SerializeField] private Material coloredOutlineMaterial;

        /// <summary>
        /// Static getter for the coloured outline
        /// </summary>
        public static Material ColoredOutline
        {
            get { return Instance.coloredOutlineMaterial; }
        }

        [SerializeField] private Vector3 editorObjectPositionOffset;

        /// <summary>
        /// Static getter for positional offset
        /// </summary>
        public static Vector3 EditorObjectPositionOffset
        {
            get { return Instance.editorObjectPositionOffset; }
        }

        public static float InitialFingerOffset
        {
            get {return Instance.initialFingerOffset; }
        }

        public static int Version
        {
            get { return Instance.version; }
        }

        public static int MaximumObjectAmount
        {
            get { return Instance.maximumObjectAmount; }
        }

        public static AnimationCurve AudioDuckingCurve
        {
            get { return Instance.audioDuckingCurve; }
        }

        public static AnimationCurve AudioUnduckingCurve
        {
            get { return Instance.audioUnduckingCurve; }
        }

        public static float LevelBaseHeight
        {
            get { return Instance.levelBaseHeight; }
        }

        [Header("Localiaztions")]
        [SerializeField] private LocalizationSelector shareButton;
        [SerializeField] private LocalizationSelector shareDialogMessage;
        [SerializeField] private LocalizationSelector shareDialogUnfinishedMessage;
        [SerializeField] private LocalizationSelector shareFailedDialogTitle;
        [SerializeField] private LocalizationSelector shareFailedDialogMessage;

        [SerializeField] private LocalizationSelector tutorialPlaceObject;
        [SerializeField] private LocalizationSelector tutorialPlayTestMode;
        [SerializeField] private LocalizationSelector tutorialSelectObject;
        [SerializeField] private LocalizationSelector tutorialDeleteObject;
        [SerializeField] private LocalizationSelector tutorialTricksets;
        [SerializeField] private LocalizationSelector tutorialShareLevel;

        [SerializeField] private LocalizationSelector currentTricksetLoca;

        [SerializeField] private LocalizationSelector invalidTricksetsLoca;

        public static string ShareButtonLoca
        {
            get { return Instance.shareButton.LocaID; }
        }

        public static string ShareDialogMessageLoca
        {
            get { return Instance.shareDialogMessage.LocaID; }
        }

        public static string ShareDialogUnfinishedMessageLoca
        {
            get { return Instance.shareDialogUnfinishedMessage.LocaID; }
        }

        public static string ShareFailedDialogTitleLoca
        {
            get { return Instance.shareFailedDialogTitle.LocaID; }
        }

        public static string ShareFailedDialogMessageLoca
        {
            get { return Instance.shareFailedDialogMessage.LocaID; }
        }

        public static string TutorialPlaceObjectLoca
        {
            get { return Instance.tutorialPlaceObject.LocaID; }
        }

        public static string TutorialPlayTestModeLoca
        {
            get { return Instance.tutorialPlayTestMode.LocaID; }
        }

        public static string TutorialSelectObjectLoca
        {
            get { return Instance.tutorialSelectObject.LocaID; }
        }

        public static string TutorialDeleteObjectLoca
        {
            get { return Instance.tutorialDeleteObject.LocaID; }
        }

        public static string TutorialTricksetsLoca
        {
            get { return Instance.tutorialTricksets.LocaID; }
        }

        public static string TutorialShareLevelLoca
        {
            get { return Instance.tutorialShareLevel.LocaID; }
        }

        public static string CurrentTricksetLoca
        {
            get { return Instance.currentTricksetLoca.LocaID; }
        }

        public static string InvalidTricksetsLoca
        {
            get { return Instance.invalidTricksetsLoca.LocaID; }
        }

        public static Dictionary<int, int> RewardsTable
        {
            get { return Instance.rewardsTable; }
        }

        private List<string> deviceIds = new List<string>();
        public static List<string> DeviceIds {
            get { return Instance.deviceIds; }
            private set { Instance.deviceIds = value; }
        }

        ///<summary> Returns the Editor show from DataBase </summary>
        public static ShowSettings EditModeShow
        {
            get { return Instance.editModeShow; }
        }

        public static float MaximumLoadingTime
        {
            get { return Instance.maximumLoadingTime; }
        }

        public static bool UseAdForLevelCreation
        {
            get { return Instance.useAdForLevelCreation; }
        }

        private ILevelEditorCloudStorage currentCloudImplementation;
        public static ILevelEditorCloudStorage GetCloudServiceImplementation()
        {
            if (Instance.currentCloudImplementation != null) return Instance.currentCloudImplementation;

            switch (Instance.cloudService)
            {
                default:
                case CloudService.None:
                    return null;
#if PARSE_DEFINE
                case CloudService.Parse:
                    Instance.currentCloudImplementation = new LevelEditorParse();
                    return Instance.currentCloudImplementation;
#endif
            }
        }

        /// <summary>
        /// Adds this device's unique ID to the list of devices that play this level
        /// important for normal level playing but mandatory for sharing levels
        /// since this level is played on the device and not on a server
        /// </summary>
        public static void UpdateDeviceIds()
        {
            // pull in the DeviceIds
            string devIdString = CloudSave.GetString("deviceIds", string.Empty);
            DeviceIds devIds = JsonUtility.FromJson<DeviceIds>(devIdString);
            if(devIds == null)
            {
                devIds = new DeviceIds();
            }

            // Read in the device ids
            DeviceIds = devIds.deviceIds;
            // get this device's unique id
            string deviceUniqueID = SystemInfo.deviceUniqueIdentifier;

            // if the device id is not in the list add it and store it
            if (!DeviceIds.Contains(deviceUniqueID))
            {
                DeviceIds.Add(deviceUniqueID);

                DeviceIds listToSave = new DeviceIds();
                listToSave.deviceIds = DeviceIds;

                string saveString = JsonUtility.ToJson(listToSave);
                CloudSave.SetString("deviceIds", saveString);
            }
        }
    }
    public static class Utilities
    {
        /// <summary>
        /// dictionary of save data that can be accessed by level type from anywhere
        /// </summary>
        public static Cache<LevelType, SaveData[]> LevelCache = new Cache<LevelType, SaveData[]>();

        public static Cache<LevelType, DateTime> TimeCache = new Cache<LevelType, DateTime>();

        static LevelEditorWorld cachedWorld = null;
        public static LevelEditorWorld LevelEditorWorld
        {
            get
            {
                if (cachedWorld == null)
                    cachedWorld = WorldDatabase.GetWorldsOfType<LevelEditorWorld>().FirstOrDefault();
                return cachedWorld;
            }
        }

        public static CustomLevelData CustomLevel
        {
            get { return LevelEditorWorld.CustomLevel; }
        }

        public static bool IsTestMode { get; set; }

        /// <summary>
        /// Current List of Custom Levels
        /// </summary>
        public static List<KeyValuePair<string,int>> LevelScores
        {
            get
            {
                return elbeRo.Platform.PlayerPrefsManager.GetObject<List<KeyValuePair<string, int>>>("LevelEditor.Cache.LevelStars", new List<KeyValuePair<string, int>>());
            }
            set
            {
                elbeRo.Platform.PlayerPrefsManager.SetObject("LevelEditor.Cache.LevelStars", value);
            }
        }

        /// <summary>
        /// Cached level to play
        /// </summary>
        public static SaveData LastLevelLoaded
        {
            get
            {
                return elbeRo.Platform.PlayerPrefsManager.GetObject<SaveData>("LevelEditor.Cache.LastLevelLoaded");
            }
            set
            {
                elbeRo.Platform.PlayerPrefsManager.SetObject("LevelEditor.Cache.LastLevelLoaded", value);
            }
        }

        static int maxScoresSaved = 40;

        /// <summary>
        /// Last saved index in LevelScores
        /// </summary>
        public static int LastScoreIndex
        {
            get
            {
                return elbeRo.Platform.PlayerPrefsManager.GetInt("LevelEditor.Cache.LevelStarsIndex");
            }
            private set
            {
                elbeRo.Platform.PlayerPrefsManager.SetInt("LevelEditor.Cache.LevelStarsIndex", value);
            }
        }

        /// <summary>
        /// the level currently created by the player or null if there is none
        /// </summary>
        public static SaveData CurrentEditorLevel
        {
            get
            {
                return elbeRo.Platform.PlayerPrefsManager.GetObject<SaveData>("LevelEditorCurrentWIP", null);
            }
            set
            {
                if (value != null)
                    elbeRo.Platform.PlayerPrefsManager.SetObject("LevelEditorCurrentWIP", value);
                else
                    elbeRo.Platform.PlayerPrefsManager.DeleteKey("LevelEditorCurrentWIP");
            }
        }

        public enum LevelEditorTutorialStep
        {
            Placement,
            Playmode,
            Deleting,
            Completed
        }

        public static LevelEditorTutorialStep tutorialStep = LevelEditorTutorialStep.Placement;

        public static bool TutorialCompleted
        {
            get
            {
                const string key = "LevelEditorTutorialCompleted";
                return CloudSave.GetBool(key, (local, cloud) => local ? local : cloud, false);
            }
            set
            {
                const string key = "LevelEditorTutorialCompleted";
                var target = value;
                CloudSave.SetBool(key, target, (local, cloud) => local ? local : cloud);
            }
        }

        public static int GetScore(string levelId)
        {
            int score = 0;
            int index = LevelScores.FindIndex(t=> t.Key == levelId);
            if(index !=-1)
            {
                score = LevelScores[index].Value;
            }
            return score;
        }

        public static void AddScore(KeyValuePair<string,int> score)
        {
            List<KeyValuePair<string, int>> cachedScores = LevelScores;
            int scoreIndex = cachedScores.FindIndex(t => t.Key == score.Key);
            if (scoreIndex != -1)
            {
                cachedScores[scoreIndex] = score;
            }
            else
            {
                if (LastScoreIndex >= maxScoresSaved)
                {
                    LastScoreIndex = 0;
                }

                if (cachedScores.Count == LastScoreIndex)
                {
                    cachedScores.Add(score);
                }
                else
                {
                    cachedScores[LastScoreIndex] = score;
                }

                LastScoreIndex++;
            }
            LevelScores = cachedScores;
        }

        public static Vector3 ListToVector3(List<float> list)
        {
            return new Vector3(list[0], list[1], list[2]);
        }

        public static List<float> Vector3ToList(Vector3 vector)
        {
            List<float> list = new List<float>();
            list.Add(vector.x);
            list.Add(vector.y);
            list.Add(vector.z);

            return list;
        }

        /// <summary>
        /// Transforms the worldobject from 2D camera to worldobject camera.
        /// If cameras are not set defaults are WorldCamera and UICamera
        /// </summary>
        /// <returns>The world object position.</returns>
        /// <param name="worldObject">World object.</param>
        /// <param name="fromCamera">From camera.</param>
        /// <param name="toCamera">To camera.</param>
        public static Vector3 TransformWorldObjectPosition(Transform worldObject, Camera fromCamera = null, Camera toCamera = null)
        {
            Vector3 position = Vector3.zero;

            position = fromCamera != null ? fromCamera.WorldToScreenPoint(worldObject.position) : MonoBehaviourSingleton<WorldCamera>.Instance.GetComponent<Camera>().WorldToScreenPoint(worldObject.position);
            position.z = 0;
            position = toCamera != null ? toCamera.ScreenToWorldPoint(position) : UICamera.mainCamera.ScreenToWorldPoint(position);

            return position;
        }


        /// <summary>
        /// Loads the level from a savegame
        /// </summary>
        /// <param name="level">Level.</param>
        public static void LoadLevel(CustomLevelData customLevel, SaveData level)
        {
            //Parse the important data from savegame
            List<List<Dictionary<string, string>>> newTricksets = level.Tricksets;
            Dictionary<string, object> levelData = level.Data;

            if (newTricksets != null) //check if null 
            {
                string debugString = "[PARSING] Custom Level (" + level.Id + ")...";

                //fill loaded level data into simple list
                List<Trickset> simpleTricksetList = new List<Trickset>();

                //world
                int worldId = 1;
                int showTypeId = 0;

                if (levelData != null)
                {
                    int.TryParse(levelData["World"].ToString(), out worldId);
                    int.TryParse(levelData["Regular"].ToString(), out showTypeId);

                    string showTypeName = showTypeId == 1 ? "NormalShow" : "Eventshow";
                    debugString += "World: " + worldId + "\nType: " + showTypeName;
                }

                for (int i = 0; i < newTricksets.Count; i++)
                {
                    List<Dictionary<string, string>> savedTrickList = newTricksets[i];

                    ObstacleTrickset obstacleTrickset = customLevel.OrderedTricksets[i] as ObstacleTrickset;

                    List<TricksetElement> finalTrickElementList = new List<TricksetElement>();

                    bool coinCollectObjective = false;
                    float timeBonus = 0;

                    for (int z = 0; z < savedTrickList.Count; z++)
                    {
                        var d = savedTrickList[z];
                        var id = -1;
                        if (int.TryParse(d["Id"].ToString(), out id))
                        {
                            var target = new Vector3(LevelEditor.UI.EditorHUD.ParseCoordinate(d["PositionX"]), LevelEditor.UI.EditorHUD.ParseCoordinate(d["PositionY"]), LevelEditor.UI.EditorHUD.ParseCoordinate(d["PositionZ"]));
                            var trickItem = Settings.GetTrickItemByID(id);
                            timeBonus += trickItem.BonusTime;
                            var trickElementList = trickItem.GetElements(target);
                            for (int k = 0; k < trickElementList.Count; k++)
                            {
                                debugString += "\n\nPrefab: " + trickElementList[k].Prefab.name + " (" + id + ")";
                                debugString += "\nPosition: " + trickElementList[k].Position;
                                debugString += "\nRotation: " + trickElementList[k].Rotation;
                                debugString += "\nScale: " + trickElementList[k].Scale;
                            }

                            if (id == 0 && coinCollectObjective == false)
                            {
                                var collectCoinObjective = CreateCollectCoinObjective();
                                finalTrickElementList.Add(collectCoinObjective);
                                coinCollectObjective = true;
                            }

                            finalTrickElementList.AddRange(trickElementList);
                        }
                        else
                        {
                            debugString += "\n\nId: " + d["Id"] + " not found!";
                        }

                    }

                    obstacleTrickset.TrickPrefabs = finalTrickElementList;
                    obstacleTrickset.TimeBonus = timeBonus;

                    simpleTricksetList.Add(obstacleTrickset);
                }

                LevelWorld world = WorldDatabase.GetWorld(worldId) as LevelWorld;
                if (world != null)
                {
                    var type = showTypeId == 1 ? ShowType.RegularShow : ShowType.EventShow;
                    var arenaSettings = world.GetArenaByType(type);
                    customLevel.FillData(type, arenaSettings.arenaPrefab, simpleTricksetList, arenaSettings.music);
                    customLevel.IsOwnedByPlayer = level.Creator == SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    Debug.LogError("could not find world '" + worldId + "' parsed from LevelData!");
                }

                LastLevelLoaded = level;

                debugString += "\n\n[PARSING] Done";
                Debug.Log(debugString);

            }
        }

        static TricksetElement CreateCollectCoinObjective()
        {
            var objective = new TricksetElement();
            objective.Prefab = Settings.CoinCollectObjective;
            objective.Position = Vector3.zero;
            return objective;
        }

        /// <summary>
        /// Unlocks all items in the editor
        /// </summary>
        public static void UnlockAllEditorItems()
        {
            List<Settings.WorldImage> worlds = Settings.Worlds;
            for (int i = 1; i <= worlds.Count; ++ i)
            {
                var key = "BackgroundBought" + i;
                {
                    string k = key;
                    bool value = true;
                    CloudSave.SetBool(k, value, (target, cloud) => target ? target : cloud);
                }
            }

            List<TrickData> TD_Tricks = Settings.Tricks;
            for (int i = 0; i < TD_Tricks.Count; ++i)
            {
                TD_Tricks[i].IsBought = true;
            }
        }

        /// <summary>
        /// Starts to try and save the current level on the cloud.
        /// </summary>
        /// <param name="onComplete">callback for when it is done uploading</param>
        public static void ShareLevel(Action onComplete = null)
        {
            elbeRo.General.Coroutine.Create(ShareLevelProcess(onComplete));
        }

        private static IEnumerator ShareLevelProcess(Action onComplete = null)
        {
            var currentLevel = Utilities.CurrentEditorLevel;
            if (currentLevel != null)
            {
                var cloudStorage = Settings.GetCloudServiceImplementation();
                var shareState = LevelEditor.UI.EditorHUD.ShareState.In_Progress;
                bool loadingBarFinished = false;
                string path = currentLevel.GetSavePath(currentLevel.FileName);
                cloudStorage.SubmitToCloud(currentLevel, (id) => 
                    {
                        Debug.Log("Success!");
                        currentLevel.Submitted = true;
                        currentLevel.Save(path);
                        shareState = LevelEditor.UI.EditorHUD.ShareState.Success;
                    }, 
                    () =>
                    {
                        shareState = LevelEditor.UI.EditorHUD.ShareState.Failed;
                        Debug.Log("Failure!");
                    });

                // Save loading bar and wait for it to finish
                MonoBehaviourSingleton<LevelEditor.UI.Dialogues.LoadingDialogue>.Instance.Show("LevelEditor.Loading", (v) => loadingBarFinished = true);

                while (shareState == LevelEditor.UI.EditorHUD.ShareState.In_Progress && !loadingBarFinished)
                {
                    yield return null;
                }

                switch(shareState)
                {
                    case LevelEditor.UI.EditorHUD.ShareState.Success:
                        MonoBehaviourSingleton<LevelEditor.UI.Dialogues.LoadingDialogue>.Instance.BackgroundLoadingState = LevelEditor.UI.Dialogues.LoadingDialogue.LoadingState.Success;
                        break;
                    case LevelEditor.UI.EditorHUD.ShareState.Failed:
                    case LevelEditor.UI.EditorHUD.ShareState.In_Progress:
                        MonoBehaviourSingleton<LevelEditor.UI.Dialogues.LoadingDialogue>.Instance.BackgroundLoadingState = LevelEditor.UI.Dialogues.LoadingDialogue.LoadingState.Failure;
                        break;
                }

                // Wait for the loading bar to finish
                while(!loadingBarFinished)
                {
                    yield return null;
                }

                //process success here
                if (shareState == LevelEditor.UI.EditorHUD.ShareState.Success)
                {
                    UpdateCachedList<LevelEditor.UI.Listings.LatestLevels>(LevelType.Latest, "LevelEditorNew");
                    UpdateCachedList<LevelEditor.UI.Listings.UserLevels>(LevelType.User, "LevelEditorCreate");

                    if (onComplete != null)
                        onComplete();
                }
                else if (shareState == LevelEditor.UI.EditorHUD.ShareState.Failed || shareState == LevelEditor.UI.EditorHUD.ShareState.In_Progress)
                {
                    MonoBehaviourSingleton<LevelEditor.UI.Dialogues.LevelSavedDialogue>.Instance.Show(Settings.ShareFailedDialogTitleLoca, Settings.ShareFailedDialogMessageLoca, "OK", currentLevel, onComplete);
                }

            }
            else
            {
                Debug.LogError("Saved level is null!");
                if (onComplete != null)
                    onComplete();
            }
        }

        static void UpdateCachedList<T>(LevelType cacheType, string menuName) where T : LevelEditor.UI.Listings.AbstractLevelList
        {
            var arrayLevels = LevelCache.Get(cacheType);

            var cachedLatestlevel = Utilities.CurrentEditorLevel;

            if (arrayLevels != null && cachedLatestlevel != null)
            {
                //to list
                var listLevels = new List<SaveData>(arrayLevels);

                //add to the front of the list
                listLevels.Insert(0, cachedLatestlevel);

                var menu = MonoBehaviourSingleton<elbeRo.UI.Window.MenuManager>.Instance.GetMenu(menuName);
                if (menu != null)
                {
                    T listing = null;
                    listing = menu.GetComponentInChildren<T>(true);
                    if (listing != null)
                    {
                        if (listLevels.Count > listing.MaxLocalLevelAmount)
                            listLevels.RemoveAt(listLevels.Count - 1);

                    }

                }

                //udpate cached list
                Utilities.LevelCache.Set(cacheType, listLevels.ToArray());
            }
        }
    }
}
