/*
 * Wraps a float in AbstractParameter; the implicit operator turns a value such as 2.5f into a new
 * FloatParameter holding it on every assignment.
 */
using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a float.
    /// </summary>
    [Serializable]
    public class FloatParameter : AbstractParameter<float>
    {
        public FloatParameter()
        {
        }

        public FloatParameter(float value) : base(value)
        {
        }

        public static implicit operator FloatParameter(float value)
        {
            return new FloatParameter(value);
        }
    }
}
