using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// Inspector hint on a parameter field: whether it must link a controller parameter, whether
    /// it may stay empty and which object type it takes. It changes nothing at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ParameterAttribute : Attribute
    {
        public enum Type
        {
            Any,
            Constant,
            ParameterReference
        }

        public enum OptionalType
        {
            Required,
            Optional
        }

        public Type AllowedType { get; set; }

        public OptionalType Optional { get; set; }

        public System.Type ClassType { get; set; }
    }
}
