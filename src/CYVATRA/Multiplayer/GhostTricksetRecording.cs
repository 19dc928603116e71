using System;
using System.Collections.Generic;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// The path of one trickset of a recorded party, as time points in ascending time.
    /// </summary>
    [Serializable]
    public class GhostTricksetRecording
    {
        public List<TimePoint> TimePoints;
    }
}
