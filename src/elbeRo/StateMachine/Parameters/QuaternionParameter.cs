using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a Quaternion; a new one holds the identity rotation.
    /// </summary>
    [Serializable]
    public class QuaternionParameter : AbstractParameter<Quaternion>
    {
        public QuaternionParameter() : base(Quaternion.identity)
        {
        }

        public QuaternionParameter(Quaternion value) : base(value)
        {
        }

        public static implicit operator QuaternionParameter(Quaternion value)
        {
            return new QuaternionParameter(value);
        }
    }
}
