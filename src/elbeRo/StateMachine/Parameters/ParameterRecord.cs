using System;
using elbeRo.Graphs;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// The serialized form of a parameter: name, id (the hash of the name), type and value. A
    /// controller keeps one list of records as defaults and a copy of them as its live values.
    /// </summary>
    [Serializable]
    public class ParameterRecord : IStateMachineParameter
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private int id;

        [SerializeField]
        private ParameterType type;

        [SerializeField]
        private object value;

        private ParameterRecord()
        {
        }

        public ParameterRecord(string name, ParameterType type, object value = null)
        {
            this.name = name;
            this.id = GraphUtilities.StringToHash(name);
            this.type = type;
            Value = value;
        }

        public string Name
        {
            get { return name; }
        }

        public int Id
        {
            get { return id; }
        }

        public ParameterType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The value, kept in the parameter's own type: numbers are converted, a component given
        /// to a GameObject parameter stands for its game object, and null gives the type's default.
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = Coerce(type, value); }
        }

        public ParameterRecord Clone()
        {
            return (ParameterRecord)MemberwiseClone();
        }

        public override string ToString()
        {
            return name + " (" + type + ") = " + value;
        }

        /// <summary>
        /// A record tests true when it exists, so a parameter field's link can be tested as a bool.
        /// </summary>
        public static implicit operator bool(ParameterRecord record)
        {
            return !ReferenceEquals(record, null);
        }

        //----------------------------------------------------------------------
        private static object Coerce(ParameterType type, object value)
        {
            switch (type)
            {
                case ParameterType.Float: return ConvertValue<float>(value);
                case ParameterType.Int: return ConvertValue<int>(value);
                case ParameterType.Bool:
                case ParameterType.Trigger: return ConvertValue<bool>(value);
                case ParameterType.Vector2: return ConvertValue<Vector2>(value);
                case ParameterType.Vector3: return ConvertValue<Vector3>(value);
                case ParameterType.Quaternion: return value is Quaternion ? value : Quaternion.identity;
                case ParameterType.Color: return ConvertValue<Color>(value);
                case ParameterType.GameObject: return ConvertValue<UnityEngine.GameObject>(value);
                case ParameterType.Object: return ConvertValue<UnityEngine.Object>(value);
                default: return value;
            }
        }

        /// <summary>
        /// Reads a boxed value as T: numbers and bools convert into each other, a component reads
        /// as its game object, anything else that is not a T gives default(T).
        /// </summary>
        public static T ConvertValue<T>(object value)
        {
            if (value is T)
                return (T)value;

            if (value == null)
                return default(T);

            if (typeof(T).IsPrimitive && value is IConvertible && value.GetType().IsPrimitive)
                return (T)System.Convert.ChangeType(value, typeof(T));

            if (typeof(T) == typeof(UnityEngine.GameObject) && value is Component)
                return (T)(object)((Component)value).gameObject;

            return default(T);
        }
    }
}
