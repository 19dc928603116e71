using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Graphs
{
    /// <summary>
    /// Defines the interface of a graph node. Graph nodes are the elements inside a
    /// graph. They are linked to each other using <see cref="ITransition"/>. Each 
    /// graph must contain at least one node that is entry point for this graph.
    /// <seealso cref="IGraph"/>
    /// <seealso cref="ITransition"/>
    /// </summary>
    public interface INode : IGraphObject, ITaggedGraphObject
    {
        /// <summary>
        /// Gets the graph that this node is attached to.
        /// </summary>
        IGraph Parent { get; }

        /// <summary>
        /// Gets a unique name for this node. This value is being calculated
        /// by iterating the graph hierarchy recursivly.
        /// </summary>
        string UniqueName { get; }

        /// <summary>
        /// Gets the number of transitions attached to this node.
        /// </summary>
        int NumTransitions { get; }

        /// <summary>
        /// Returns the first valid node the current node is pointing to.
        /// </summary>
        INode GetNextNode();

        /// <summary>
        /// Returns a value that indicates wether or not this node has a transition
        /// towards the destination node.
        /// </summary>
        bool HasTransitionToNode(INode node);

        /// <summary>
        /// Returns all transitions from this node directed towards the destination node.
        /// </summary>
        void GetTransitionsToNode(IList<ITransition> result, INode destinationNode);

        /// <summary>
        /// Returns a list of transitions of this node directed towards the destination graph.
        /// </summary>
        void GetTransitionsToGraph(IList<ITransition> result, IGraph destinationGraph);

        /// <summary>
        /// Returns all transitions from this node and adds them to a list.
        /// </summary>
        void GetTransitions(IList<ITransition> result, string slotName = null);

        /// <summary>
        /// Gets a transition by index.
        /// </summary>
        ITransition GetTransitionAt(int index);

        /// <summary>
        /// Instantiates this Node.
        /// </summary>
        UnityEngine.Object Instantiate(IGraph parent, 
            HideFlags hideFlags = HideFlags.HideAndDontSave);

        /// <summary>
        /// Compares the tag of this gameobject to the supplied tag. This method is faster than gameObject.tag == tag,
        /// because it only handles simple string comparisons instead of comparing Unity objects.
        /// </summary>
        bool CompareTag(string tag);
    }
}
