/*
 * Wraps a Color in AbstractParameter; through the implicit operator, assigning a Color such as
 * Color.red to a ColorParameter field builds a new parameter each time.
 */
using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a Color.
    /// </summary>
    [Serializable]
    public class ColorParameter : AbstractParameter<Color>
    {
        public ColorParameter()
        {
        }

        public ColorParameter(Color value) : base(value)
        {
        }

        public static implicit operator ColorParameter(Color value)
        {
            return new ColorParameter(value);
        }
    }
}
