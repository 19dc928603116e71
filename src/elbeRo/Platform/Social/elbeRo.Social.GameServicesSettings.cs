/*
 * Play Games settings that add where the toast appears and its offset, which defaults to 50.
 */
using System;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    [Serializable]
    public class GameServicesSettings : SocialSettings
    {
        public enum ToastPlacement
        {
            Top,
            Bottom,
            Center
        }

        public ToastPlacement toastPlacement;
        public int toastOffset = 50;
    }
}
