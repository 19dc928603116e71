using Prime31;

namespace elbeRo.Platform
{
    /// <summary>
    /// Android helpers over the Etcetera plug-in: local notifications. The iOS counterpart is
    /// iOSPlatformUtils.
    /// </summary>
    public static class PlatformUtils
    {
        /// <summary>
        /// Schedules a local notification secondsFromNow seconds ahead and returns its id, for
        /// CancelNotification. soundName is for iOS; Android plays the channel's sound.
        /// </summary>
        public static int ScheduleNotification(long secondsFromNow, string title, string subtitle, string soundName, string tickerText, string extraData, string smallIcon, string largeIcon)
        {
            return EtceteraAndroid.scheduleNotification(secondsFromNow, title, subtitle, tickerText, extraData, smallIcon, largeIcon);
        }

        public static void CancelNotification(int notificationId)
        {
            EtceteraAndroid.cancelNotification(notificationId);
        }
    }
}
