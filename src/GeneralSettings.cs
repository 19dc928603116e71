/*
 * Scene component that applies global settings. In Awake it sets the frame rate. In Start it
 * applies two optional startup settings, and when a season event is active it swaps the main-menu
 * arena and trainer for season versions and may unlock a free costume. Each frame it can show a
 * rotate-screen dialogue while the screen is not landscape. When the app regains focus it calls
 * DuckCategory with 1.0 for both the sound-effect and music categories.
 */
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Audio;
using elbeRo.Platform;
using CYVATRA.World;
using CYVATRA.Show.Tricks;
using SpilGames.Unity;
using CYVATRA.Platform.IAP;
using CYVATRA.UI.Dialogues;
using elbeRo.General;
using CYVATRA.LevelEditor;
using CYVATRA.Shop;
using CYVATRA.Platform;
using CYVATRA.Level;
using CYVATRA.Platform.SeasonEvents;

public sealed class GeneralSettings : elbeRo.General.CachedMonoBehaviour
{
    /// <summary>
    /// Deactivated and replaced by the season world when a season event is active.
    /// </summary>
    [SerializeField]
    [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
    private GameObject arena;

    [SerializeField]
    [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
    private GameObject trainer;

    protected override void Awake()
    {
        base.Awake();

        // Set in Awake so the frame-rate cap is in place before any Start runs.
        Application.targetFrameRate = CYVATRA.GameLogic.GameSettings.TargetFramerate;
    }

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    public void Start()
    {
        if (CYVATRA.GameLogic.GameSettings.ActivateDeviceIdWorkaround)
        {
            Settings.UpdateDeviceIds();
        }

        if (CYVATRA.GameLogic.GameSettings.ActivateRestoreHack)
        {
            // When the setting is on, the IAP restoring flag is cleared at every start.
            IAPManager.IsRestoring = false;
        }

        HandleActiveSeasonEvent();
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    public void Update()
    {
        if (CYVATRA.GameLogic.GameSettings.ActivateScreenRotation)
        {
            CheckScreenRotation();
        }
    }

    public void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            AudioManager.Instance.DuckCategory(AudioManager.sfxCategoryId, 1.0f);
            AudioManager.Instance.DuckCategory(AudioManager.musicCategoryId, 1.0f);
        }
    }

    /// <summary>
    /// Determines whether the current screen orientation matches the required one.
    /// </summary>
    private void CheckScreenRotation()
    {
        var aspect = (float)Screen.width / (float)Screen.height;
        // An aspect of 1 or below means portrait or square. Example: 1080x1920 gives 0.5625 and
        // shows the dialogue, while 1920x1080 gives about 1.78 and hides it.
        if (aspect <= 1.0f)
        {
            MonoBehaviourSingleton<RotateScreenDialogue>.Instance.Show();
        }
        else if (!MonoBehaviourSingleton<RotateScreenDialogue>.Instance.IsHiding)
        {
            MonoBehaviourSingleton<RotateScreenDialogue>.Instance.Hide();
        }
    }

    private void HandleActiveSeasonEvent()
    {
        SeasonEventSettings seasonSettings = CYVATRA.GameLogic.GameSettings.GetActiveSeasonEventSettings();
        if (seasonSettings != null)
        {
            SeasonSwapWorld(seasonSettings);
            SeasonSwapTrainer(seasonSettings);
            SeasonUnlockFreeCostume(seasonSettings);
        }
    }

    private void SeasonSwapWorld(SeasonEventSettings seasonSettings)
    {
        arena.SetActive(false);
        // The season world is instantiated at the scene root and placed at the position configured
        // for the season.
        GameObject season = Instantiate(seasonSettings.MainMenuWorld);
        season.transform.parent = null;
        season.transform.position = seasonSettings.MainMenuWorldPosition;
    }

    private void SeasonSwapTrainer(SeasonEventSettings seasonSettings)
    {
        trainer.SetActive(false);
        // The season trainer keeps the placement stored in its prefab.
        GameObject seasonTrainer = Instantiate(seasonSettings.MainMenuTrainer);
    }

    private void SeasonUnlockFreeCostume(SeasonEventSettings seasonSettings)
    {
        if (seasonSettings.AutoBuyCostume && seasonSettings.FreeCostume != null)
        {
            // The unlock is applied on every start while the season is active, not only the first.
            seasonSettings.FreeCostume.IsUnlocked = true;
            // One flag per season event, so each season's first start is tracked on its own.
            string playerPrefName = "CYVATRA.Season." + seasonSettings.SeasonEvent.ToString() + ".PlayedAlready";
            bool playedSeason = PlayerPrefsManager.GetBool(playerPrefName);
            if (!playedSeason)
            {
                // The flag is set before equipping, so the costume is auto-equipped only on the
                // first start during that season. Later costume choices are not overridden.
                PlayerPrefsManager.SetBool(playerPrefName, true);
                if (seasonSettings.AutoEquipCostume)
                {
                    CostumeManager.SetCostume(seasonSettings.FreeCostume);
                }
            }
        }
    }
}
