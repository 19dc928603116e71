using System;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// A range of floats set in the inspector; RandomRange picks a value inside it.
    /// </summary>
    [Serializable]
    public struct MinMaxFloat
    {
        public float min;
        public float max;

        public MinMaxFloat(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float RandomRange()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
