using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = elbeRo.Debugging.AltaroLog;
using elbeRo.Database;
using elbeRo.Serialization;

namespace elbeRo.Graphs
{
    /// <summary>
    /// Defines the basic interface of a graph. Each graph has one "root" graph <see cref="IGraph.Root"/> that is
    /// the root element in the hierarchy and can have multiple sub-graphs <see cref="IGraph.Graphs"/>. Each graph
    /// contains a list of <see cref="INode"/>. There has to be at least one node, this node is the entry point
    /// into the graph.
    /// </summary>
    public interface IGraph : IGraphObject, ITaggedGraphObject
    {
        /// <summary>
        /// Gets the default node of this graph. The default node is the first node contained in this graph.
        /// </summary>
        INode DefaultNode { get; }

        /// <summary>
        /// Gets or sets a value that represents a unique name for this Graph.
        /// </summary>
        string UniqueName { get; set; }

        /// <summary>
        /// Gets the amount of nodes that are directly attached to this graph.
        /// </summary>
        int NodeCount { get; }

        /// <summary>
        /// Gets all nodes that are directly attached to this graph.
        /// </summary>
        IEnumerable<INode> Nodes { get; }

        /// <summary>
        /// Gets all nodes attached to this graph and adds them to a list. The nodes are retrieved by
        /// iterating the graph hierarchy recursively.
        /// </summary>
        List<INode> NodesRecursive { get; }

        /// <summary>
        /// Gets the parent graph of this graph. A graph can contain any number of sub-graphs. 
        /// </summary>
        IGraph Parent { get; }

        /// <summary>
        /// Gets the root graph of the hierarchy.
        /// </summary>
        IGraph Root { get; }

        /// <summary>
        /// Gets a list of sub-graphs attached to this graph.
        /// </summary>
        IEnumerable<IGraph> Graphs { get; }

        /// <summary>
        /// Gets all graphs attached to this graph and adds them to a list. The graphs are retrieved by
        /// iterating the graph hierarchy recursively.
        /// </summary>
        List<IGraph> GraphsRecursive { get; }

        /// <summary>
        /// Finds a node by name. The method will look up the graph hierarch starting
        /// at the current graph and searhc the complete hierarchy downwards.
        /// </summary>
        INode FindNodeByName(string uniqueName);

        /// <summary>
        /// Finds a node inside the graph hierarchy by id.
        /// </summary>
        INode FindNode(string guid);

        /// <summary>
        /// Finds a node inside the graph hierarchy by id.
        /// </summary>
        INode FindNode(int guidHash);

        /// <summary>
        /// Finds a graph inside the graph hierarchy by id.
        /// </summary>
        IGraph FindGraph(string guid);

        /// <summary>
        /// Gets a graph by index.
        /// </summary>
        IGraph GetGraph(int index);

        /// <summary>
        /// Gets a node by index.
        /// </summary>
        INode GetNode(int index);

        /// <summary>
        /// Gets the first node in the graph, assuming its valid. If no valid node exists, this method will 
        /// return a <c>null</c> value.
        /// </summary>
        INode GetFirstValidNode();

        /// <summary>
        /// Finds the immediate direct parent of the specified graph. This method will return <c>null</c> if the
        /// specified graph was not a part of the hierarchy.
        /// </summary>
        IGraph FindParent(IGraph graph);

        /// <summary>
        /// Returns all transitions from this graph to the specified graph.
        /// </summary>
        void GetGraphTransitions(IList<ITransition> transitions, IGraph sourcGraph);

        /// <summary>
        /// Instantiates a new version of this graph. This method will instantiate the entire graph hierarchy.
        /// </summary>
        UnityEngine.Object Instantiate(HideFlags hideFlags = HideFlags.HideAndDontSave);

        /// <summary>
        /// Instantiates all transitions in this graph hierarchy and into the specified target.
        /// </summary>
        void InstantiateTransitions(IGraph target, HideFlags hideFlags = HideFlags.HideAndDontSave);

        /// <summary>
        /// Gets the ordered nodes using breadth-first order.
        /// </summary>
        void GetOrderedNodesBreadthFirst(Queue<INode> result, INode startNode);
    }

    /// <summary>
    /// Defines the basic interface of a graph controller. The graph controller is 
    /// used to attach a graph to a game object. This controller is the responsible
    /// object in the graph system, because it is responsible for instantiating the graph
    /// retrieved from an asset.
    /// <seealso cref="IGraph"/>
    /// </summary>
    public interface IGraphController : IIdAsset
    {
        /// <summary>
        /// Gets the instance of the graph.
        /// </summary>
        IGraph Graph { get; }

        /// <summary>
        /// Gets the name of the graph.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Instantiates the graph attached to this controller.
        /// </summary>
        IGraphController Instantiate(HideFlags hideFlags = HideFlags.HideAndDontSave);

        /// <summary>
        /// Finds all nodes inside the graph hierarchy and adds
        /// them to a list.
        /// </summary>
        void FindAllNodes(IList<INode> result, Predicate<INode> predicate);
    }
}
