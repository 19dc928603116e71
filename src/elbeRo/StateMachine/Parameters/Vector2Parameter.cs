/*
 * Wraps a Vector2 in AbstractParameter; the implicit operator converts a value such as Vector2.up
 * into a new Vector2Parameter on each assignment.
 */
using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a Vector2.
    /// </summary>
    [Serializable]
    public class Vector2Parameter : AbstractParameter<Vector2>
    {
        public Vector2Parameter()
        {
        }

        public Vector2Parameter(Vector2 value) : base(value)
        {
        }

        public static implicit operator Vector2Parameter(Vector2 value)
        {
            return new Vector2Parameter(value);
        }
    }
}
