using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
using System;
#endif

namespace elbeRo.ProfanityFilter
{
    public class ProfanityFilterAsset : ScriptableObject
    {
        [SerializeField]
        private UnityEngine.Object profanityList;

        public List<string> Data
        {
            get
            {
                return profanityFilterList;
            }
        }

        [SerializeField, HideInInspector]
        private List<string> profanityFilterList;
    }
}
