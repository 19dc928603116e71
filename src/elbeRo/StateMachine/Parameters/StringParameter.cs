using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a string; a new one holds the empty string.
    /// </summary>
    [Serializable]
    public class StringParameter : AbstractParameter<string>
    {
        public StringParameter() : base(string.Empty)
        {
        }

        public StringParameter(string value) : base(value)
        {
        }

        public static implicit operator StringParameter(string value)
        {
            return new StringParameter(value);
        }
    }
}
