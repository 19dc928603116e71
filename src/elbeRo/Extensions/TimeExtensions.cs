using System;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for durations and their labels.
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// The number as seconds.
        /// </summary>
        public static TimeSpan ToTimeSpan(this float seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// "hh:mm:ss", with the whole days before it when there are any: "2d 03:04:05".
        /// </summary>
        public static string ToDayTimeString(this TimeSpan time)
        {
            string clock = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            return time.Days > 0 ? time.Days + "d " + clock : clock;
        }

        /// <summary>
        /// Only the units that matter: "2D 03:04:05" with daySuffix "D", "03:04:05" under a day,
        /// "04:05" under an hour.
        /// </summary>
        public static string ToDynamicTimeString(this TimeSpan time, string daySuffix)
        {
            if (time.Days > 0)
                return string.Format("{0}{1} {2:00}:{3:00}:{4:00}", time.Days, daySuffix, time.Hours, time.Minutes, time.Seconds);
            if (time.Hours > 0)
                return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }
    }
}
