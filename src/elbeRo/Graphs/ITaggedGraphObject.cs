namespace elbeRo.Graphs
{
    /// <summary>
    /// Defines the interface fro a simple graph object that supports tagging.
    /// </summary>
    public interface ITaggedGraphObject : IGraphObject, ITaggedObject
    {

    }
}
