using System;
using System.Runtime.Serialization;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Finds the types named in a binary save file. The game's own types are looked up by name
    /// in the game's assembly, whatever assembly version wrote the file, so files saved by an
    /// older build still load.
    /// </summary>
    public sealed class CustomSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = typeof(CustomSerializationBinder).Assembly.GetType(typeName, false);
            return type ?? Type.GetType(typeName + ", " + assemblyName, false);
        }
    }
}
