#if (UNITY_IPHONE && !UNITY_EDITOR)
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace elbeRo.Platform
{
    /// <summary>
    /// This is a static class with helper methods for using iOS specific code.
    /// </summary>
    public static class iOSPlatformUtils
    {
        private static Type GetEtceteraType()
        {
            return Type.GetType("EtceteraBinding,Assembly-CSharp-firstpass");
        }

        public static void AskForReview(int launchCount, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message)
        {
            var type = GetEtceteraType();
            var iTunesAppId = RuntimePlayerSettings.Get("iTunesAppId", string.Empty);

            if (type != null)
            {
                var method = type.GetMethod("askForReview", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(int), typeof(float), typeof(string), typeof(string), typeof(string) },
                    null);

                method.Invoke(null, new object[] { launchCount, hoursBetweenPrompts, title, message, iTunesAppId });
            }
        }


        public static void AskForReviewNow(string title, string message)
        {
            var type = GetEtceteraType();
            var iTunesAppId = RuntimePlayerSettings.Get("iTunesAppId", string.Empty);

            if (type != null)
            {
                var method = type.GetMethod("askForReview", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string), typeof(string), typeof(string) },
                    null);

                method.Invoke(null, new object[] { title, message, iTunesAppId });
            }
        }


        public static void ShowToast(string text, bool useShortDuration)
        {
            Debug.LogWarning("Not implemented");
        }


        public static void ShowAlert( string title, string message, string positiveButton )
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("showAlertWithTitleMessageAndButtons", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string), typeof(string), typeof(string) },
                    null);

                method.Invoke(null, new object[] { title, message, positiveButton });
            }
        }


        public static void ShowAlert( string title, string message, string positiveButton, string negativeButton )
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("showAlertWithTitleMessageAndButtons", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string), typeof(string), typeof(string[]) },
                    null);

                method.Invoke(null, new object[] { title, message, new string[] { positiveButton, negativeButton } });
            }
        }


        public static void ShowAlertPrompt( string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton )
        {
			Debug.LogWarning( "Not implemented" );
        }


        public static void ShowAlertPromptWithTwoFields( string title, string message, string promptHintOne, string promptTextOne, string promptHintTwo, string promptTextTwo, string positiveButton, string negativeButton )
        {
			Debug.LogWarning( "Not implemented" );
        }
        
        public static void ShowProgressDialog( string title, string message )
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("showBezelActivityViewWithLabel", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string) },
                    null);

                method.Invoke(null, new object[] { title });
            }
        }
        
        public static void HideProgressDialog()
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("hideActivityView", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

                method.Invoke(null, null);
            }
        }
        
        public static void ShowEmailComposer( string toAddress, string subject, string text, bool isHTML )
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("showMailComposer", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) },
                    null);

                method.Invoke(null, new object[] { toAddress, subject, text, isHTML });
            }
        }


        public static void ShowEmailComposer( string toAddress, string subject, string text, bool isHTML, string attachmentFilePath )
        {
            var type = GetEtceteraType();
            if (type != null)
            {
                var method = type.GetMethod("showMailComposerWithAttachment", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
                    null,
                    new Type[] { typeof(string), typeof(string), typeof(string),typeof(string),typeof(string),typeof(string), typeof(bool) },
                    null);

                method.Invoke(null, new object[] { attachmentFilePath, null, null, toAddress, subject, text, isHTML });
            }
        }

        public static int ScheduleNotification( long secondsFromNow, string title, string body, string soundName )
        {
            return -1;
        }
        
        public static int ScheduleNotification(long secondsFromNow, string title, string subtitle, string soundName, string tickerText, string extraData, string smallIcon, string largeIcon)
        {
            return ScheduleNotification( secondsFromNow, title, subtitle, soundName );
        }


        public static void CancelAllNotifications()
        {
        }

        public static void CancelNotification( int notificationId )
        {
        }
    }
}
#endif
