using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// Small helpers shared by the framework.
    /// </summary>
    public static class ELBEROTools
    {
        /// <summary>
        /// The major iOS version, or 0 on any other platform.
        /// </summary>
        public static int iOSVersion
        {
            get
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    return 0;
                }
                string os = SystemInfo.operatingSystem;
                int index = os.IndexOf("OS ");
                int version;
                return index >= 0 && int.TryParse(os.Substring(index + 3).Split('.')[0], out version) ? version : 0;
            }
        }

        /// <summary>
        /// Activates or deactivates a game object, doing nothing when it is already in that state
        /// or gone.
        /// </summary>
        public static void SetActive(GameObject go, bool state)
        {
            if (go != null && go.activeSelf != state)
            {
                go.SetActive(state);
            }
        }

        /// <summary>
        /// Destroys an object at once, skipping objects that are already gone.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj != null)
            {
                Object.DestroyImmediate(obj, allowDestroyingAssets);
            }
        }
    }
}
