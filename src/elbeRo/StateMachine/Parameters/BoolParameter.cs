/*
 * Wraps a bool in the generic AbstractParameter base; the implicit operator lets a plain bool, as
 * in BoolParameter p = true, create a new parameter each time.
 */
using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a bool.
    /// </summary>
    [Serializable]
    public class BoolParameter : AbstractParameter<bool>
    {
        public BoolParameter()
        {
        }

        public BoolParameter(bool value) : base(value)
        {
        }

        public static implicit operator BoolParameter(bool value)
        {
            return new BoolParameter(value);
        }
    }
}
