using System;
using elbeRo.General;

namespace elbeRo.Graphs
{
    /// <summary>
    /// Defines the basic interface of a graph object. All graph elements are graph objects.
    /// </summary>
    public interface IGraphObject
    {
        /// <summary>
        /// Gets the guid of the current graph object.
        /// </summary>
        string Guid { get; }

        /// <summary>
        /// Gets whe hash value of the guid of the current graph object.
        /// </summary>
        int GuidHash { get; }

        /// <summary>
        /// Gets the attached graph controller.
        /// </summary>
        IGraphController Controller { get; }

        /// <summary>
        /// Initializes the guid.
        /// </summary>
        void InitGuid();
    }

    /// <summary>
    /// Defines the interface for a simple object that can be tagged.
    /// </summary>
    public interface ITaggedObject
    {
        /// <summary>
        /// Gets or sets an optional tag associated to this object.
        /// </summary>
        string Tag { get; set; }
    }
}
