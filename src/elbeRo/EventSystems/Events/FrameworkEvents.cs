using elbeRo.Pooling;

namespace elbeRo.EventSystems.Events
{
    /// <summary>
    /// Sent whenever CYVATRAGame.Paused is assigned.
    /// </summary>
    public class GamePauseEvent : IEvent, IPoolObject
    {
        public bool Paused;

        public void OnReturnedToPool()
        {
            Paused = false;
        }
    }

    /// <summary>
    /// Sent by PlayerPrefsManager after each write; Key is the key as the caller named it.
    /// </summary>
    public class PlayerPrefsEvent : IEvent, IPoolObject
    {
        public string Key;

        public void OnReturnedToPool()
        {
            Key = null;
        }
    }

    /// <summary>
    /// Sent when an achievement's progress is loaded or reported.
    /// </summary>
    public class AchievementEvent : IEvent, IPoolObject
    {
        public string AchievementId;
        public bool Completed;
        public bool ShouldDisplayNotification;

        public void OnReturnedToPool()
        {
            AchievementId = null;
            Completed = false;
            ShouldDisplayNotification = false;
        }
    }

    /// <summary>
    /// Sent when Application.internetReachability changes.
    /// </summary>
    public class NetworkReachabilityEvent : IEvent, IPoolObject
    {
        public void OnReturnedToPool()
        {
        }
    }

    /// <summary>
    /// Sent when the store's item data (prices, owned products) has been read.
    /// </summary>
    public class UpdateIAPItemsEvent : IEvent, IPoolObject
    {
        public void OnReturnedToPool()
        {
        }
    }
}
