/*
 * Backend for the Play Games plugin, reached by reflection. Initialize activates the platform when
 * the type is found, then signs in unless the user already is.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    public class GPGSSocialPlatformManager : AbstractSocialPlatformManager
    {
        #region Private static methods

        private static Type GetPlayGamesPlatformType()
        {
            // Returns null when no type by this assembly-qualified name is present, and Activate
            // is then skipped.
            return Type.GetType("GooglePlayGames.PlayGamesPlatform,Assembly-CSharp");
        }

        #endregion Private static methods

        public override void Initialize(Achievements.IAchievementsManager manager, SocialSettings settings, Action<bool> onSuccess)
        {
            Initialize(manager, settings);
            Debug.Log("GPGS: initialize");
            var playGamesPlatformType = GetPlayGamesPlatformType();
            if (playGamesPlatformType != null)
            {
                playGamesPlatformType.InvokeMember("Activate", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, null);
            }

            if (!IsUserAuthenticated)
            {
                Authenticate(onSuccess);
            }
            else
            {
                authenticationState = State.Authenticated;
            }
        }

        /// <summary>
        /// Empty override. The achievements manager still clears local progress after calling it.
        /// </summary>
        public override void ResetAchievements()
        {
        }
    }
}
