// The test and start-program side of the Spil SDK stand-in (not part of the SDK): whether a
// rewarded video is available and whether the next one is watched or dismissed. By default none
// is available.
namespace SpilGames.Unity
{
    public static class SpilAdsStandIn
    {
        public enum AdResult
        {
            Dismissed,
            Watched
        }

        private static bool s_Available;

        /// <summary>Whether the ad network has a rewarded video; a change is announced at once.</summary>
        public static bool Available
        {
            get { return s_Available; }
            set
            {
                if (s_Available == value) return;
                s_Available = value;
                if (value) Spil.Instance.RaiseAvailable();
                else Spil.Instance.RaiseNotAvailable();
            }
        }

        /// <summary>How the videos played from now on end; Dismissed by default.</summary>
        public static AdResult NextAdResult = AdResult.Dismissed;

        /// <summary>No video, dismissed, no recorded events (between tests).</summary>
        public static void Reset()
        {
            s_Available = false;
            NextAdResult = AdResult.Dismissed;
            Spil.Instance.Reset();
        }
    }
}
