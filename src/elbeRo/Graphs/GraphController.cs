namespace elbeRo.Graphs
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The asset that attaches a graph to its users. Instantiate gives every user its own copy of
    /// the whole graph hierarchy, pointing back to the copied controller.
    /// </summary>
    public class GraphController : ScriptableObject, IGraphController
    {
        [SerializeField]
        private string id;

        [SerializeField]
        [HideInInspector]
        private SerializedGraph graph;

        public string Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public IGraph Graph
        {
            get { return graph; }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Attaches a graph to this controller (as the editor does when the asset is made).
        /// </summary>
        public void SetGraph(SerializedGraph graph)
        {
            this.graph = graph;
            if (graph)
                graph.SetController(this);
        }

        //----------------------------------------------------------------------
        public virtual IGraphController Instantiate(HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // The clone first shares the source graph; it gets its own copy below, whose
            // transitions are cloned once all its nodes exist.
            GraphController controller = UnityEngine.Object.Instantiate(this);
            controller.name = this.name;
            controller.hideFlags = hideFlags;

            if (graph)
            {
                SerializedGraph clonedGraph = graph.Instantiate(hideFlags) as SerializedGraph;
                graph.InstantiateTransitions(clonedGraph, hideFlags);
                controller.SetGraph(clonedGraph);
            }

            return controller;
        }

        //----------------------------------------------------------------------
        public void FindAllNodes(IList<INode> result, Predicate<INode> predicate)
        {
            if (!graph)
                return;

            foreach (INode node in graph.NodesRecursive)
            {
                if (predicate == null || predicate(node))
                    result.Add(node);
            }
        }
    }
}
