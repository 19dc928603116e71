/*
 * Wraps an int in AbstractParameter; the implicit operator turns a plain int such as 3 into a new
 * IntParameter wherever one is expected.
 */
using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding an int.
    /// </summary>
    [Serializable]
    public class IntParameter : AbstractParameter<int>
    {
        public IntParameter()
        {
        }

        public IntParameter(int value) : base(value)
        {
        }

        public static implicit operator IntParameter(int value)
        {
            return new IntParameter(value);
        }
    }
}
