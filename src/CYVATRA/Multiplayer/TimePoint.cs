using System;
using Newtonsoft.Json;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// Where the recorded dolphin was, Time seconds after its trickset started. The position is
    /// stored as three numbers so that the JSON stays plain.
    /// </summary>
    [Serializable]
    public class TimePoint
    {
        [JsonProperty] private float x, y, z;

        [JsonConstructor]
        private TimePoint()
        {
        }

        public TimePoint(Vector3 position, float time)
        {
            x = position.x;
            y = position.y;
            z = position.z;
            Time = time;
        }

        [JsonIgnore]
        public Vector3 Position { get { return new Vector3(x, y, z); } }

        [JsonProperty]
        public float Time { get; private set; }
    }
}
