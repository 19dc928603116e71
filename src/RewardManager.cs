using System.Collections;
using System.Collections.Generic;
using System.Linq;
using elbeRo.General;
using elbeRo.Input;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.Attributes;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.PushNotifications;
using CYVATRA.Shop;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Dialogues.PrizeWheel;
using UnityEngine;

/// <summary>
/// Grants costume rewards from local notifications and shows the daily login prize wheel.
/// </summary>
public sealed class RewardManager : MonoBehaviourSingleton<RewardManager> 
{
    [SerializeField][WindowField(typeof(Menu))]
    private List<string> allowedMenus;

    /// <summary>
    /// The key for storing the date of the last the costume reward
    /// </summary>
    private const string pushNotificationLastCollectedDateKey = "PushNotification.LastRewardCollectedDate";
    /// <summary>
    /// The key for storing the version of the last played game
    /// </summary>
    private const string pushNotificationLastGameVersionKey = "PushNotification.LastPlayedGameVersion";
    /// <summary>
    /// The key for storing the initial date at which all notifications are issued
    /// </summary>
    private const string pushNotificationInitialDateDateKey = "PushNotification.InitialDate";
    /// <summary>
    /// The key for storing the value if the user has received a notification reward for the first time after post-install
    /// </summary>
    private const string receivedFirstTimeNotificationKey = "Pushnotification.ReceivedFirstTimeNotification";
    /// <summary>
    /// The time span between two costume rewards
    /// </summary>
    [SerializeField][TimeSpan]
    private float timeBetweenRewards;

    /// <summary>
    /// The last played game version.
    /// </summary>
    public string LastPlayedGameVersion
    {
        get
        {
            // The key carries Application.version, so after an update this reads an unwritten slot
            // and ProcessCostumePushNotifications reschedules everything.
            return PlayerPrefsManager.GetString(pushNotificationLastGameVersionKey + Application.version);
        }

        set
        {
            PlayerPrefsManager.SetString(pushNotificationLastGameVersionKey + Application.version, value);
        }
    }

    /// <summary>
    /// The time when the game was played for the first time during an app version.
    /// </summary>
    public System.DateTime NotificationInitTime
    {
        get
        {
            // Stored per app version; the remaining delay of each notification is measured from
            // this time.
            return PlayerPrefsManager.GetObject<System.DateTime>(pushNotificationInitialDateDateKey + Application.version);
        }

        private set 
        {
            PlayerPrefsManager.SetObject(pushNotificationInitialDateDateKey + Application.version, value);
        }
    }

    /// <summary>
    /// The last date when a costume reward was awarded
    /// </summary>
    public System.DateTime LastRewardCollectedDate
    {
        get
        {	
            // Not tied to the version, so the spacing between rewards carries over across updates.
            return PlayerPrefsManager.GetObject<System.DateTime>(pushNotificationLastCollectedDateKey);
        }

        private set
        {	
            PlayerPrefsManager.SetObject(pushNotificationLastCollectedDateKey, value);
        }
    }

    /// <summary>
    /// Sets if the user has received a notification reward for the first time after post-install.
    /// </summary>
    public bool ReceivedFirstTimeNotification
    {
        get
        {
            return PlayerPrefsManager.GetBool(receivedFirstTimeNotificationKey);
        }
        set
        {
            PlayerPrefsManager.SetBool(receivedFirstTimeNotificationKey, value);
        }
    }

    /// <summary>
    /// Gets the push notifications.
    /// </summary>
    private List<PushNotificationSettings> PushNotifications
    {
        get
        {
            if (cachedNotifications == null)
            {
                // Loaded once and cached; the list order decides which notifications are scheduled
                // first.
                cachedNotifications = PushNotificationDatabase.GetNotifications(n => true);
            }

            return cachedNotifications;
        }
    }

    /// <summary>
    /// Gets the notifications from the Push Notification Database.
    /// </summary>
    private List<PushNotificationSettings> cachedNotifications;

    protected override void OnStart()
    {
        base.OnStart();
        UpdateCostumeNotifications();
    }

    /// <summary>
    /// Coming back from an ad does not count as a return to the game.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus == true && AdsManager.IsShowingAd == false)
        {
            UpdateCostumeNotifications();
        }
    }

    /// <summary>
    /// Shows the daily login.
    /// </summary>
    public void ShowDailyLogin()
    {
        // Waits until the costume reward dialog is closed, so the prize wheel never opens on top
        // of it.
        elbeRo.General.Coroutine.Create(WaitForCostumeRewardDialog(delegate 
        {
            ShowDailyLoginInternal(ShowDailyLoginPrizeWheel);
        }));
    }

    /// <summary>
    /// Obtaining one of the possible costume rewards.
    /// </summary>
    /// <returns>One of the possible costume rewards.</returns>
    public CostumeItem GetCostumeReward()
    {
        // The cheapest prize costume, or null if none can be a prize.
        return GetPossibleRewards().FirstOrDefault();
    }

    /// <summary>
    /// Gets the possible costume rewards.
    /// </summary>
    /// <returns>A list of possible costume rewards, sorted by coin value ascending.</returns>
    public List<CostumeItem> GetPossibleRewards()
    {
        List<CostumeItem> costumes = new List<CostumeItem>();

        GameSettings.TryGetList("CostumeShop", out costumes);

        // Filter out all costumes that cannot be given as a reward.
        costumes.RemoveAll(c => ! c.CanBePrize);

        // Ascending coin price puts the cheapest prize first.
        costumes.Sort((CostumeItem a, CostumeItem b) => a.CoinPrice.CompareTo(b.CoinPrice));

        return costumes;
    }

    /// <summary>
    /// Processes the costume push notifications.
    /// </summary>
    public void ProcessCostumePushNotifications()
    {
        // First launch of this version: restart the schedule from now and reset every
        // notification, executed ones included.
        if (LastPlayedGameVersion != Application.version)
        {
            NotificationInitTime = System.DateTime.Now;
            PushNotificationManager.CancelAllNotifications();

            ResetPushNotifications();
            SetupNotifications();
        }
        else
        {
            ResendPendingNotifications();
        }

        // Stored after the branch, so later launches of this version only resend pending
        // notifications.
        LastPlayedGameVersion = Application.version;

        PlayerPrefsManager.Save();
    }

    public void ShowCostumePushNotificationReward(CostumeItem costume)
    {
        Debug.Log("[Reward Manager] Showing costume reward: " + costume);
        if (costume)
        {
            costume.IsUnlocked = true;
            CostumeManager.SetCostume(costume);
            ShowCostumeRewardDialogue(costume);
        }
    }

    /// <summary>
    /// Resets the push notifications.
    /// </summary>
    /// <param name="resetExecuted">If set to <c>true</c> the notification state will be reset even if they were already executed.</param>
    public void ResetPushNotifications(bool resetExecuted = true)
    {
        for (int i=0; i<PushNotifications.Count; i++)
        {
            // With resetExecuted false, notifications already rewarded keep their state and are
            // not delivered again.
            if (resetExecuted == true || PushNotifications[i].WasBehaviourExecuted == false)
            {
                PushNotifications[i].Reset();
            }
        }
    }

    private void ResendPendingNotifications()
    {
        PushNotificationManager.CancelAllNotifications();
        ResetPushNotifications(false);
        ResendNotifications();
    }

    private void SetupNotifications()
    {
        // Never more notifications than prize costumes: 3 prizes and 5 notifications schedule only
        // the first 3.
        int end = Mathf.Min(GetPossibleRewards().Count, PushNotifications.Count);

        for (int i=0; i<end; i++)
        {
            var notification = PushNotifications[i];
            var duration = notification.Duration;
            PushNotificationManager.SetupNotification(notification, duration);
        } 
    }

    private void ResendNotifications()
    {
        for (int i=0; i<PushNotifications.Count; i++)
        {
            if (PushNotifications[i].WasBehaviourExecuted == false)
            {
                PushNotificationSettings notification = PushNotifications[i];
                // The remaining delay is Duration minus the time since the schedule start. A 48 h
                // notification 30 h in is resent for 18 h; one already due is skipped.
                System.TimeSpan elapsedTime = System.DateTime.Now - NotificationInitTime;
                
                var duration = notification.Duration - elapsedTime;

                if (duration.TotalSeconds > 0)
                {
                    PushNotificationManager.SetupNotification(notification, duration);
                }
            }
        }
    }

    private void ShowCostumeRewardDialogue(CostumeItem costume)
    {
        Menu currentMenu = MenuManager.Instance.CurrentMenu;
        bool isAnyDialogActive = MenuManager.Instance.IsAnyDialogActive;
        // The dialog needs an active menu listed in allowedMenus and no other open dialog;
        // otherwise it retries every 2 seconds with no limit.
        bool isMenuActive = (currentMenu != null && currentMenu.IsDeactivatedOrPending == false);
        bool isMenuAllowed = (isMenuActive && allowedMenus.Contains(currentMenu.name));

        bool showRewardDialog = (isMenuAllowed && isAnyDialogActive == false);

        if (showRewardDialog)
        {
            CostumeRewardDialogue.Instance.Show(costume);
        }
        else
        {
            elbeRo.General.Coroutine.WaitForSeconds(2, () => ShowCostumeRewardDialogue(costume));
        }
    }

    private void UpdateCostumeNotifications()
    {
        // Compares calendar dates, so the gap is whole days in seconds. A reward yesterday at
        // 23:59 gives 86400 today.
        System.TimeSpan passedTime = System.DateTime.Today - LastRewardCollectedDate.Date;

        // The first notification reward ignores the spacing.
        if (passedTime.TotalSeconds >= timeBetweenRewards || ReceivedFirstTimeNotification == false)
        {
            List<PushNotificationSettings> shownNotifications =
                PushNotificationDatabase.GetNotifications(n => n.WasShown && n.WasBehaviourExecuted == false);

            // The oldest scheduled notification is rewarded first, one per check.
            shownNotifications.Sort((a, b) => a.TimeScheduled.CompareTo(b.TimeScheduled));

            PushNotificationSettings notification = shownNotifications.FirstOrDefault();

            if (notification)
            {
                // Stamped before the behaviour runs, so a repeat check on the same day skips.
                LastRewardCollectedDate = System.DateTime.Today;
                ReceivedFirstTimeNotification = true;
                notification.ExecuteBehaviour();
            }
        }
        // Runs after any reward, so the notification just executed is excluded from resending.
        ProcessCostumePushNotifications();
    }

    private void ShowDailyLoginInternal(System.Action dailyLoginDisplayCallback)
    {
        // Full timestamps, not dates: a claim at 20:00 unlocks the next one at 20:00 the following
        // day.
        System.DateTime day = PlayerPrefsManager.GetObject<System.DateTime>("DailyLoginBonus.LastDate");

        System.DateTime today = System.DateTime.Now;

        // Normal Login at least every day.
        if ((today - day).TotalDays >= 1.0f)
        {
            if (dailyLoginDisplayCallback != null)
            {
                dailyLoginDisplayCallback();
            }
        }

    }

    private void ShowDailyLoginPrizeWheel()
    {
        // The day counter starts at 1 and only ever counts up here; the dialog sees the value
        // before the increment.
        int loginBonus = PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1);
        
        UIPrizeWheelDialog.Instance.Show(loginBonus);

        PlayerPrefsManager.SetInt("DailyLoginBonus.Day", ++loginBonus);
        PlayerPrefsManager.SetObject("DailyLoginBonus.LastDate", System.DateTime.Now);
    }

    private IEnumerator WaitForCostumeRewardDialog(System.Action onCompleted)
    {
        // Polled once per frame until the costume reward dialog closes.
        while (CostumeRewardDialogue.Instance.IsActive)
        {
            yield return null;
        }

        if (onCompleted != null)
        {
            onCompleted();
        }
    }
}
