using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a trigger: a bool that a transition using it resets.
    /// </summary>
    [Serializable]
    public class TriggerParameter : AbstractParameter<bool>
    {
        public TriggerParameter()
        {
        }

        public TriggerParameter(bool value) : base(value)
        {
        }

        public static implicit operator TriggerParameter(bool value)
        {
            return new TriggerParameter(value);
        }
    }
}
