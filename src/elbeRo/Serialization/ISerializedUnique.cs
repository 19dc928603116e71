namespace elbeRo.Serialization
{
    /// <summary>
    /// Defines the interface of a component that is unique and is created based 
    /// on serialized data. 
    /// </summary>
    public interface ISerializedUnique
    {
        /// <summary>
        /// Gets the generated unique identifer.
        /// </summary>
         string Guid { get; }
    }
}
