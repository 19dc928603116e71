namespace elbeRo.Database
{
    /// <summary>
    /// Defines the interface for an asset that contains an ID.
    /// </summary>
    public interface IIdAsset
    {
        /// <summary>
        /// Gets the unqiue asset ID.
        /// </summary>
         string Id { get; }
    }
}
