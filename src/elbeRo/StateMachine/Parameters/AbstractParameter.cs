using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using elbeRo.Graphs;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field of an action or condition. A constant one holds its own value. A linked
    /// one (not constant, naming a controller parameter) reads and writes that parameter in the
    /// controller of the machine copy its owner belongs to, so copies of a machine keep separate
    /// values. A field that is neither (no name given) keeps a value of its own too.
    /// </summary>
    [Serializable]
    public abstract class AbstractParameter
    {
        [SerializeField]
        protected bool isConstant = true;

        [SerializeField]
        protected string parameterName;

        [NonSerialized]
        private IGraphObject owner;

        private static readonly Dictionary<Type, FieldInfo[]> parameterFields = new Dictionary<Type, FieldInfo[]>();

        public bool IsConstant
        {
            get { return isConstant; }
        }

        /// <summary>
        /// The live controller parameter this field is linked to, or null (testing false) when the
        /// field is constant, names nothing, or its owner has no state-machine controller.
        /// </summary>
        public ParameterRecord Parameter
        {
            get
            {
                if (isConstant || string.IsNullOrEmpty(parameterName) || owner == null)
                    return null;

                var controller = owner.Controller as StateMachineController;
                return controller != null ? controller.GetRuntimeParameter(parameterName) : null;
            }
        }

        /// <summary>
        /// The controller of the owner's machine copy, if it is a state-machine controller.
        /// </summary>
        protected StateMachineController OwnerController
        {
            get { return owner != null ? owner.Controller as StateMachineController : null; }
        }

        public abstract object BoxedValue { get; }

        /// <summary>
        /// Links this field to the controller parameter of that name.
        /// </summary>
        public void Link(string parameterName)
        {
            this.isConstant = false;
            this.parameterName = parameterName;
        }

        public override string ToString()
        {
            return System.Convert.ToString(BoxedValue);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gives every serialized parameter (and string) field of a graph object a value, as
        /// Unity's serializer never leaves them null, and makes the object the parameters' owner.
        /// </summary>
        public static void Bind(IGraphObject graphObject)
        {
            foreach (FieldInfo field in GetParameterFields(graphObject.GetType()))
            {
                object value = field.GetValue(graphObject);
                if (field.FieldType == typeof(string))
                {
                    if (value == null)
                        field.SetValue(graphObject, string.Empty);
                    continue;
                }

                if (field.FieldType.IsArray)
                {
                    if (value == null)
                        field.SetValue(graphObject, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    else
                        foreach (AbstractParameter parameter in (Array)value)
                            if (parameter != null)
                                parameter.owner = graphObject;
                    continue;
                }

                if (value == null)
                {
                    value = Activator.CreateInstance(field.FieldType, true);
                    field.SetValue(graphObject, value);
                }
                ((AbstractParameter)value).owner = graphObject;
            }
        }

        /// <summary>
        /// All parameter fields of a graph object, array entries included.
        /// </summary>
        public static IEnumerable<AbstractParameter> GetParameters(IGraphObject graphObject)
        {
            foreach (FieldInfo field in GetParameterFields(graphObject.GetType()))
            {
                object value = field.GetValue(graphObject);
                if (value is AbstractParameter)
                    yield return (AbstractParameter)value;
                else if (value is Array)
                    foreach (object entry in (Array)value)
                        if (entry is AbstractParameter)
                            yield return (AbstractParameter)entry;
            }
        }

        private static FieldInfo[] GetParameterFields(Type type)
        {
            FieldInfo[] fields;
            if (parameterFields.TryGetValue(type, out fields))
                return fields;

            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)))
                        continue;

                    Type fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                    if (field.FieldType == typeof(string) ||
                        (typeof(AbstractParameter).IsAssignableFrom(fieldType) && (field.FieldType.IsArray || !fieldType.IsAbstract)))
                        list.Add(field);
                }
            }

            fields = list.ToArray();
            parameterFields[type] = fields;
            return fields;
        }
    }

    /// <summary>
    /// A parameter field holding a T.
    /// </summary>
    [Serializable]
    public abstract class AbstractParameter<T> : AbstractParameter
    {
        [SerializeField]
        protected T value;

        protected AbstractParameter()
        {
        }

        protected AbstractParameter(T value)
        {
            this.value = value;
        }

        public virtual T Value
        {
            get
            {
                ParameterRecord parameter = Parameter;
                return parameter ? ParameterRecord.ConvertValue<T>(parameter.Value) : value;
            }
            set
            {
                ParameterRecord parameter = Parameter;
                if (parameter)
                    parameter.Value = value;
                else
                    this.value = value;
            }
        }

        public override object BoxedValue
        {
            get { return Value; }
        }

        public static implicit operator T(AbstractParameter<T> parameter)
        {
            return ReferenceEquals(parameter, null) ? default(T) : parameter.Value;
        }
    }
}
