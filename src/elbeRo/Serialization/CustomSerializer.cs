using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Turns objects into strings and back. The string is JSON holding the object's type and every
    /// field of the object, public or private, whether or not it is a [DataMember]. Left out are
    /// [NonSerialized] and [IgnoreDataMember] fields, delegates and references to engine objects,
    /// which cannot live in a string (AssetRef keeps only the asset's id for that reason).
    /// </summary>
    public static class CustomSerializer
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            DateParseHandling = DateParseHandling.None
        });

        public static string SerializeToString(object value)
        {
            var root = new JObject();
            root["type"] = value == null ? null : TypeName(value.GetType());
            root["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
            return root.ToString(Formatting.None);
        }

        /// <summary>
        /// Reads an object of the type stored in the string, or of T when the stored type is not
        /// a T.
        /// </summary>
        public static T DeserializeFromString<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        /// <summary>
        /// Reads an object of the type stored in the string.
        /// </summary>
        public static object DeserializeFromString(string value)
        {
            return Deserialize(value, typeof(object));
        }

        private static object Deserialize(string value, Type expected)
        {
            JObject root;
            using (var reader = new JsonTextReader(new StringReader(value)) { DateParseHandling = DateParseHandling.None })
            {
                root = JObject.Load(reader);
            }
            string typeName = (string)root["type"];
            JToken token = root["value"];
            if (typeName == null || token == null || token.Type == JTokenType.Null)
            {
                return expected.IsValueType ? Activator.CreateInstance(expected) : null;
            }
            Type type = Type.GetType(typeName, false);
            if (type == null || !expected.IsAssignableFrom(type))
            {
                type = expected;
            }
            return token.ToObject(type, serializer);
        }

        private static string TypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Describes objects by their fields (and those of their base classes) instead of their
        /// properties, and creates objects without running a constructor when they have no
        /// parameterless one.
        /// </summary>
        private sealed class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized &&
                            !field.IsDefined(typeof(IgnoreDataMemberAttribute), true) &&
                            !typeof(Delegate).IsAssignableFrom(field.FieldType) &&
                            !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                var names = new HashSet<string>();
                foreach (MemberInfo member in GetSerializableMembers(type))
                {
                    JsonProperty property = CreateProperty(member, memberSerialization);
                    // A private field hidden by one of the same name in a subclass keeps its own
                    // entry under its class's name.
                    if (!names.Add(property.PropertyName))
                    {
                        property.PropertyName = member.DeclaringType.Name + "." + member.Name;
                        names.Add(property.PropertyName);
                    }
                    properties.Add(property);
                }
                return properties;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name;
                property.ValueProvider = new ReflectionValueProvider(member);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsInterface)
                {
                    if (contract.DefaultCreator == null)
                    {
                        contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    }
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }
    }
}
