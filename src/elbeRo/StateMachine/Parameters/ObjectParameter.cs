/*
 * Wraps a UnityEngine.Object reference in AbstractParameter; the implicit operator builds a new
 * ObjectParameter even from a null reference, giving a parameter that holds null rather than a
 * null parameter.
 */
using System;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding an object reference.
    /// </summary>
    [Serializable]
    public class ObjectParameter : AbstractParameter<UnityEngine.Object>
    {
        public ObjectParameter()
        {
        }

        public ObjectParameter(UnityEngine.Object value) : base(value)
        {
        }

        public static implicit operator ObjectParameter(UnityEngine.Object value)
        {
            return new ObjectParameter(value);
        }
    }
}
