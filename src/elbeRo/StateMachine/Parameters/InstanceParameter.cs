using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding any object (boxed values such as hits, arrays...).
    /// </summary>
    [Serializable]
    public class InstanceParameter : AbstractParameter<object>
    {
        public InstanceParameter()
        {
        }

        public InstanceParameter(object value) : base(value)
        {
        }
    }
}
