using System;
using elbeRo.Serialization;

namespace elbeRo.Graphs
{
    /// <summary>
    /// Defines the interface for a generic transition. Transition are always directed from
    /// one node inside a graph to another node. Transition directly attack to nodes means
    /// that both nodes are inside the same graph. If the nodes are inside different
    /// graphs, then the transitions attaches to a slot on the graphs. This system means
    /// that transitions define a hierarchy for each graph. They define entry- and exit points and 
    /// condition when these points are valid. Only if a transition is valid, it can be activated and used.
    /// <seealso cref="INode"/>
    /// <seealso cref="IGraph"/>
    /// </summary>
    public interface ITransition : IGraphObject
    {
        /// <summary>
        /// Gets the source node of the transition.
        /// </summary>
        INode Source { get; }

        /// <summary>
        /// Gets destination node of the transition.
        /// </summary>
        INode Destination { get; }

        /// <summary>
        /// Gets the source graph that contains the source node. This
        /// property is set to <c>null</c> if the source node is
        /// in the same graph as the destination transition.
        /// </summary>
        IGraph SourceGraph { get; }

        /// <summary>
        /// Gets the destination graph that contains the destination node. This
        /// property is set to <c>null</c> if the destination node is
        /// in the same graph as the destination transition.
        /// </summary>
        IGraph DestinationGraph { get; }

        /// <summary>
        /// Gets the entry number. This value is only set if the
        /// source graph is a valid reference.
        /// </summary>
        string FromSlot { get; }

        /// <summary>
        /// Gets the exit number. This value is only set if the
        /// destination graph is a valid reference.
        /// </summary>
        string ToSlot { get; }

        /// <summary>
        /// Gets the unique name.
        /// </summary>
        string UniqueName { get; }

        /// <summary>
        /// Gets the unique name has value.
        /// </summary>
        int UniqueNameHash { get; }

        /// <summary>
        /// Gets a value that indicates wether or not this transition is muted.
        /// </summary>
        bool Mute { get; }

        /// <summary>
        /// Gets a value that indicates wether or not this transition is in solo-mode.
        /// </summary>
        bool Solo { get; }

        /// <summary>
        /// Validates the transition.
        /// </summary>
        bool Validate();

        /// <summary>
        /// Returns the node that this transition is pointing towards.  
        /// </summary>
        INode GetNextNode();

        /// <summary>
        /// Called when this transition is choosen.
        /// </summary>
        void OnTransitioned();

        /// <summary>
        /// Instantiates this transition.
        /// </summary>
        UnityEngine.Object Instantiate(IGraph sourceGraph, IGraph clonedGraph, 
            UnityEngine.HideFlags hideFlags = UnityEngine.HideFlags.HideAndDontSave);
    }
}
