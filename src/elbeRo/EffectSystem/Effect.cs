/*
 * Serializable settings for one effect as Unity stores them: a prefab, a fixed delay, a random
 * delay range limited to 0–60 in the inspector, and a probability from 0 to 1 that defaults to 1.
 * The name is serialized but hidden in the inspector, and every value is read-only from code.
 */
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.General;

namespace elbeRo.EffectSystem
{
    [System.Serializable]
    public class Effect
    {
        #region Fields

        [SerializeField, HideInInspector]
        private string name;

        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private float delay;

        [MinMaxRange(0f, 60f)]
        [SerializeField]
        private MinMaxFloat randomDelay;

        [Range(0, 1)]
        [SerializeField]
        private float probability = 1f;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public GameObject Prefab
        {
            get { return prefab; }
        }

        public float Delay
        {
            get { return delay; }
        }

        public MinMaxFloat RandomDelay
        {
            get { return randomDelay; }
        }

        public float Probability
        {
            get { return probability; }
        }

        #endregion
    }
}
