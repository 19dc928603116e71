using elbeRo.Extensions;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.Localization;
using System;

namespace CYVATRA.Platform.PushNotifications
{
	public sealed class PushNotificationManager : MonoBehaviourSingleton<PushNotificationManager>
	{
		protected override void OnAwake()
		{
			base.OnAwake();
		}

        public static void SetupNotification(PushNotificationSettings notification, TimeSpan timeFromNow)
        {
            int id = PlatformUtils.ScheduleNotification((long)timeFromNow.TotalSeconds, 
                            Localizer.Get(notification.Title), 
                            notification.LocalizedMessage, 
                            "default"
#if UNITY_ANDROID
                            , string.Empty, string.Empty, "small_icon", "large_icon");
#else
                            );
#endif
            notification.TimeScheduled = DateTime.Now + timeFromNow;

            StoreNotificationId(notification.Id, id);
        }

        public static void CancelNotification(PushNotificationSettings notification)
        {
            PlatformUtils.CancelNotification(RetrieveNotificationId(notification.Id));
		}

        public static void CancelAllNotifications()
        {
            var notifications = PushNotificationDatabase.GetNotifications(n => true);

            foreach (var notification in notifications)
            {
                PlatformUtils.CancelNotification(RetrieveNotificationId(notification.Id));
            }
        }

        private static void StoreNotificationId(string key, int value)
        {
            PlayerPrefsManager.SetInt(key, value);
        }

        private static int RetrieveNotificationId(string key)
        {
            return PlayerPrefsManager.GetInt(key, -1);
        }
	}
}
