// Stands in for Prime31's Etcetera plug-in for Android: local notifications are kept in a list
// (nothing is shown), sharing and saving to the gallery write files into
// Application.persistentDataPath ("Shared" and "Gallery" folders).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public class Notification
        {
            public int id;
            public DateTime fireTime;
            public string title;
            public string subtitle;
            public string tickerText;
            public string extraData;
        }

        private static readonly List<Notification> s_Scheduled = new List<Notification>();
        private static int s_NextId;
        private static int s_Shares;

        /// <summary>The notifications scheduled and not cancelled (stand-in's record).</summary>
        public static IList<Notification> scheduledNotifications
        {
            get { return s_Scheduled.AsReadOnly(); }
        }

        /// <summary>Schedules a local notification; returns its id.</summary>
        public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon)
        {
            var notification = new Notification
            {
                id = ++s_NextId,
                fireTime = DateTime.Now.AddSeconds(secondsFromNow),
                title = title,
                subtitle = subtitle,
                tickerText = tickerText,
                extraData = extraData
            };
            s_Scheduled.Add(notification);
            return notification.id;
        }

        public static void cancelNotification(int notificationId)
        {
            s_Scheduled.RemoveAll(n => n.id == notificationId);
        }

        /// <summary>
        /// Shares text and an optional image: the image is copied into the "Shared" folder and
        /// the text written beside it as share_N.txt.
        /// </summary>
        public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string fullPathToImage)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Shared")).FullName;
            string image = string.Empty;
            if (!string.IsNullOrEmpty(fullPathToImage) && File.Exists(fullPathToImage))
            {
                image = Path.Combine(folder, Path.GetFileName(fullPathToImage));
                File.Copy(fullPathToImage, image, true);
            }
            File.WriteAllLines(Path.Combine(folder, "share_" + (++s_Shares) + ".txt"),
                new[] { "subject: " + subject, "title: " + chooserTitle, "text: " + text, "image: " + image });
        }

        /// <summary>Copies the picture into the "Gallery" folder under the given name.</summary>
        public static void saveImageToGallery(string pathToPhoto, string title)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName;
            File.Copy(pathToPhoto, Path.Combine(folder, Path.GetFileName(title)), true);
        }

        /// <summary>Forgets the scheduled notifications (between tests).</summary>
        public static void Reset()
        {
            s_Scheduled.Clear();
        }
    }
}
