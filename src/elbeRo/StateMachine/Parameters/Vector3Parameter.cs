/*
 * Wraps a Vector3 in AbstractParameter; the implicit operator converts a value such as
 * Vector3.zero into a new Vector3Parameter on each assignment.
 */
using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a Vector3.
    /// </summary>
    [Serializable]
    public class Vector3Parameter : AbstractParameter<Vector3>
    {
        public Vector3Parameter()
        {
        }

        public Vector3Parameter(Vector3 value) : base(value)
        {
        }

        public static implicit operator Vector3Parameter(Vector3 value)
        {
            return new Vector3Parameter(value);
        }
    }
}
