using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A value given to a controller parameter, named by key, before or while a machine runs.
    /// </summary>
    [Serializable]
    public class ParameterOverride
    {
        [SerializeField]
        private string key;

        [SerializeField]
        private object value;

        public ParameterOverride(string key, object value)
        {
            this.key = key;
            this.value = value;
        }

        public string Key
        {
            get { return key; }
        }

        public object Value
        {
            get { return value; }
        }
    }
}
