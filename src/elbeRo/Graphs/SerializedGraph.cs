/*
 * Base Unity object for a hierarchical graph that owns lists of nodes, nested child graphs and
 * graph-level transitions, with lookups that flatten the hierarchy into lists. Cloning takes two
 * calls in order: Instantiate copies the graph, its nodes and its child graphs and relinks the
 * default node. InstantiateTransitions must then be called on the source with that copy, so each
 * transition can map its endpoints by position in the Root.NodesRecursive and Root.GraphsRecursive
 * lists of both trees. That mapping depends on the two hierarchies having the same shape and
 * order. Destroying a graph destroys the nodes, graph transitions and child graphs in its lists.
 */
namespace elbeRo.Graphs
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.General;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [Serializable]
    public abstract class SerializedGraph : AbstractGraphObject, IGraph
    {
        [SerializeField]
        [HideInInspector]
        protected string tag = "Untagged";

        [SerializeField]
        [HideInInspector]
        protected Vector3 position = Vector3.zero;

        [SerializeField]
        [HideInInspector]
        private Vector2 scrollPosition = Vector2.zero;

        [SerializeField]
        [HideInInspector]
        protected Vector3 parentPosition = Vector3.zero;

        //----------------------------------------------------------------------
        // Object Graph Hierarchy
        //----------------------------------------------------------------------
        [VerifyContiguous]
        [HideInInspector]
        [SerializeField]        
        protected List<SerializedNode> nodes;

        /// <summary>
        /// Entry node returned by DefaultNode and GetFirstValidNode. On a clone, RelinkDefaultState
        /// remaps it, and it may end up null.
        /// </summary>
        [HideInInspector]
        [SerializeField]        
        protected SerializedNode defaultNode;

        //----------------------------------------------------------------------
        [SerializeField]
        [HideInInspector]
        [VerifyContiguous]
        protected List<SerializedGraph> childGraphs;

        [SerializeField]
        [HideInInspector]
        protected Vector3[] childGraphPositions;

        //----------------------------------------------------------------------
        [SerializeField]
        [VerifyContiguous]
        [HideInInspector]
        [Obsolete("Use INode.transitions instead.")]
        protected List<SerializedTransition> transitions;

        /// <summary>
        /// Transitions stored on the graph rather than on a node. GetGraphTransitions filters them
        /// by SourceGraph, and OnDestroy destroys them.
        /// </summary>
        [VerifyContiguous]
        [SerializeField]
        [HideInInspector]
        protected List<SerializedTransition> graphTransitions;

        /// <summary>
        /// Root follows this chain upward, and a graph with no parent is its own root. Instantiate
        /// sets it on each cloned child.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private SerializedGraph parent;

        /// <summary>
        /// Nodes read their controller through Parent.Root, so for them only the root graph's value
        /// is used.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [VerifyNotNull]
        protected GraphController controller;

        //======================================================================

        //----------------------------------------------------------------------
        protected SerializedGraph()
        {
        }

        public INode DefaultNode
        {
            get { return defaultNode; }
        }

        [NonSerialized]
        public System.Action OnGraphDirty;

        //======================================================================

        //----------------------------------------------------------------------
        public override IGraphController Controller
        {
            get { return controller; }
        }

        //----------------------------------------------------------------------
        public IGraph Parent
        {
            get { return parent; }
        }

        //----------------------------------------------------------------------
        public IGraph Root
        {
            get
            {
                // Climbs parent links to the topmost graph and returns this when there is no
                // parent. With A inside B inside C, calling it on A returns C. Unity's bool
                // conversion treats a destroyed parent as missing.
                var graph = this.parent;
                while (graph)
                {
                    if (graph.parent)
                        graph = graph.parent;
                    else
                        return graph;
                }

                return this;
            }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string UniqueName
        {
            get { return this.name; }
            set { this.name = value; }
        }

        //----------------------------------------------------------------------
        public List<INode> NodesRecursive
        {
            get
            {
                // Builds a new list on each call: this graph's own nodes first, then each child's
                // NodesRecursive in child order. A root with nodes n1 and n2 and one child holding
                // m1 gives [n1, n2, m1]. Cloning relies on source and clone producing this order
                // identically.
                List<INode> list = new List<INode>();
                list.AddRange(Nodes);
                for (int i = 0, count = GraphCount; i < count; ++i)
                    list.AddRange(GetGraph(i).NodesRecursive);

                return list;
            }
        }
        public IEnumerable<INode> Nodes
        {
            get
            {
                // ToArray takes a snapshot, so later changes to nodes do not show through the
                // returned sequence.
                return System.Array.ConvertAll(nodes.ToArray(), (n => (INode)n));
            }
        }

        //----------------------------------------------------------------------
        public int GraphCount
        {
            get { return childGraphs.Count; }
        }

        public virtual int TransitionCount
        {
            get 
            { 
                // Counts transitions held by nodes, here and in every descendant graph. Entries in
                // graphTransitions are not included.
                int count = 0;
                
                for (int i = 0; i < nodes.Count; ++i)
                    count += nodes[i].NumTransitions;

                for (int i = 0; i < childGraphs.Count; ++i)
                    count += childGraphs[i].TransitionCount;

                return count;
            }
        }

        public int NodeCount
        {
            get { return nodes.Count; }
        }

        public IEnumerable<IGraph> Graphs
        {
            get
            {
                var count = GraphCount;
                var graphs = new IGraph[count];
                for (int i = 0; i < count; ++i)
                    graphs[i] = GetGraph(i);

                return graphs;
            }
        }

        public List<IGraph> GraphsRecursive
        {
            get
            {
                // Lists all descendants but not this graph: direct children first, then each
                // child's descendants. For root R with children A and B, where A has child C, the
                // result is [A, B, C].
                var count = GraphCount;
                List<IGraph> list = new List<IGraph>();
                list.AddRange(this.Graphs);
                for (int i = 0; i < count; ++i)
                    list.AddRange(GetGraph(i).GraphsRecursive);

                return list;
            }
        }

        //======================================================================
        protected override void OnEnable()
        {
            base.OnEnable();
            // Null lists are created here so the other members can index them without checks.
            // DontSave keeps the object out of scene saving.
            hideFlags = HideFlags.DontSave;
            if (nodes == null)
                nodes = new List<SerializedNode>();

            if (childGraphs == null)
                childGraphs = new List<SerializedGraph>();

            if (transitions == null)
                transitions = new List<SerializedTransition>();

            if (graphTransitions == null)
                graphTransitions = new List<SerializedTransition>();
        }

        //----------------------------------------------------------------------
        protected virtual void OnDestroy()
        {
            // Tears down what this graph owns: nodes, whose own OnDestroy destroys their
            // transitions, then graph-level transitions, then child graphs, which repeat the same
            // teardown on their contents.
            DestroyAllNodes();
            DestroyAllGraphTransitions();
            DestroyAllChildGraphs();
        }

        //----------------------------------------------------------------------
        private void DestroyAllNodes()
        {
            int count = nodes.Count;
            int i = count;

            while ((--i) >= 0)
            {
                var node = nodes[i];
                if (nodes[i] != null)
                    ELBEROTools.DestroyImmediate(node, true);
            }
        }

        //----------------------------------------------------------------------
        private void DestroyAllGraphTransitions()
        {
            int count = graphTransitions.Count;
            int i = count;

            while ((--i) >= 0)
            {
                var transition = graphTransitions[i];
                // Graph transitions go through Object.Destroy, which Unity carries out at the end
                // of the frame, unlike the immediate destruction used for nodes and child graphs.
                if (transition != null)
                    UnityEngine.Object.Destroy(transition);
            }
        }

        //----------------------------------------------------------------------
        private void DestroyAllChildGraphs()
        {
            int count = childGraphs.Count;
            int i = count;

            while ((--i) >= 0)
            {
                var childGraph = childGraphs[i];
                if (childGraph != null)
                    ELBEROTools.DestroyImmediate(childGraph, true);
            }
        }

        //----------------------------------------------------------------------
        public INode FindNodeByName(string uniqueName)
        {
            // Searches this graph and all descendants in NodesRecursive order and returns the
            // first match, or null. The two FindNode overloads below work the same way, keyed on
            // Guid and on GuidHash.
            return NodesRecursive.Find(s => s.UniqueName.Equals(uniqueName));
        }

        //----------------------------------------------------------------------
        public INode FindNode(string guid)
        {
            return NodesRecursive.Find(s => s.Guid.Equals(guid));
        }

        //----------------------------------------------------------------------
        public INode FindNode(int guidHash)
        {
            return NodesRecursive.Find(s => s.GuidHash == guidHash);
        }

        //----------------------------------------------------------------------
        public IGraph FindGraph(string guid)
        {
            // Searches descendants only, so this graph's own Guid never matches.
            return GraphsRecursive.Find((graph)=>graph.Guid.Equals(guid));
        }

        //----------------------------------------------------------------------
        public IGraph GetGraph(int index)
        {
            // Indexes direct children only. InstantiateTransitions pairs child i of the source
            // with child i of the clone through this method.
            return childGraphs[index];
        }

        //----------------------------------------------------------------------
        public INode GetNode(int index)
        {
            return nodes[index];
        }

        //----------------------------------------------------------------------
        public IGraph FindParent(IGraph graph)
        {
            // Returns this when graph is a direct child. Otherwise it returns the first descendant
            // that has graph among its direct children, or null when no graph in the tree has it
            // as a child.
            if (childGraphs.Any(childGraph => childGraph == graph))
                return this;

            return GraphsRecursive.Find(delegate(IGraph childGraph)
            {
                return childGraph.Graphs.Any(
                    childChildGraph => (childChildGraph == graph)
                    );
            });
        }

        public virtual INode GetFirstValidNode()
        {
            // Subclasses may override this to pick another entry node.
            // SerializedTransition.GetNextNode calls it when a transition targets a graph.
            return DefaultNode;
        }

        //----------------------------------------------------------------------
        // Graph Transitions
        //----------------------------------------------------------------------
        public void GetGraphTransitions(IList<ITransition> result, IGraph sourceGraph)
        {
            // Compares SourceGraph by reference and appends matches to result without clearing it.
            for (int i = 0; i < graphTransitions.Count; ++i)
            {
                if (graphTransitions[i].SourceGraph == sourceGraph)
                    result.Add(graphTransitions[i]);
            }
        }

        //======================================================================
        // INSTANTIATE AND CLONE METHODS
        //======================================================================
        //----------------------------------------------------------------------
        public virtual UnityEngine.Object Instantiate(HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // The copy keeps this graph's name. Its node and child lists are then overwritten slot
            // by slot, which needs the copy's lists to be at least as long as this graph's.
            SerializedGraph graph = UnityEngine.Object.Instantiate(this) as SerializedGraph;
            graph.name = this.name;
            graph.hideFlags = hideFlags;

            // 1. Clone the Nodes
            for (int i = 0, count = nodes.Count; i < count; ++i)
            {
                SerializedNode node = nodes[i].Instantiate(graph, hideFlags) as SerializedNode;
                graph.nodes[i] = node;
            }

            // 2.Pass childGraph
            for (int i = 0, count = childGraphs.Count; i < count; ++i)
            {
                // Child graphs are cloned recursively, each bringing its own nodes and children.
                // Setting parent lets Root on any cloned descendant reach the cloned root, which
                // transition cloning relies on.
                graph.childGraphs[i] = childGraphs[i].Instantiate(hideFlags) as SerializedGraph;
                graph.childGraphs[i].parent = graph;
            }

            // 3.Re-assign ReferredNode in Node Script
            RelinkDefaultState(graph);

            // Transitions are not cloned here. Call InstantiateTransitions on this graph with the
            // returned copy afterwards.
            return graph;
        }

        //----------------------------------------------------------------------
        private void RelinkDefaultState(SerializedGraph clonedGraph)
        {
            // Looks up the clone's defaultNode in this graph's NodesRecursive and takes the entry
            // at the same index in the clone's list. If the default is third in the source list
            // (index 2), the clone gets its own third node; if it is not found, the result is
            // null. This runs after the child graphs are replaced because NodesRecursive includes
            // their nodes.
            var index = this.NodesRecursive.IndexOf(clonedGraph.defaultNode);
            
            var nodes = clonedGraph.NodesRecursive;

            clonedGraph.defaultNode = index == -1 ?
            null : (SerializedNode)nodes[index];
        }

        //----------------------------------------------------------------------
        public virtual void InstantiateTransitions(IGraph target, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // target must be the copy made by Instantiate so that both trees line up. After this
            // graph's node and graph transitions, the call recurses, pairing child i here with
            // child i of target.
            InstantiateNodeTransitions(target as SerializedGraph, hideFlags);
            InstantiateGraphTransitions(target as SerializedGraph, hideFlags);

            for (int i = 0, count = childGraphs.Count; i < count; ++i)
            {
                var graph = childGraphs[i];
                graph.InstantiateTransitions(target.GetGraph(i), hideFlags);
            }
        }

        //----------------------------------------------------------------------
        private void InstantiateGraphTransitions(SerializedGraph target, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // Overwrites target's list slot by slot, so target.graphTransitions must be at least
            // as long as this list. Each clone maps its endpoints from this tree to target's tree.
            for (int i = 0; i < graphTransitions.Count; ++i)
            {
                var clonedTransition = graphTransitions[i].Instantiate(this, target, hideFlags) as SerializedTransition;
                target.graphTransitions[i] = clonedTransition;
            }
        }

        //----------------------------------------------------------------------
        private void InstantiateNodeTransitions(SerializedGraph target, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // Pairs source and cloned nodes by position in this graph's own node list. Child
            // graph nodes are handled when InstantiateTransitions recurses into the children.
            var sourceNodes = this.nodes;
            var clonedNodes = target.nodes;
            for (int i = 0; i < sourceNodes.Count; ++i)
            {
                SerializedNode sourceNode = sourceNodes[i];
                SerializedNode clonedNode = clonedNodes[i];

                // The source node replaces the cloned node's transitions with fresh copies. Both
                // graphs are passed so those copies can map their endpoints into the cloned tree.
                sourceNode.InstantiateTransitions(this, target, clonedNode, hideFlags);
            }
        }

        //----------------------------------------------------------------------
        public void GetOrderedNodesBreadthFirst(Queue<INode> result, INode startNode)
        {
            // Breadth-first walk over node transitions from startNode, appending each reachable
            // node to result once, in visit order. Nodes are marked when they are queued, so a
            // node reached by two routes is queued only once. With S→A, S→B and A→B the result is
            // S, A, B.
            List<INode> markedNodes = new List<INode>();
            Queue<INode> queue = new Queue<INode>();
            List<ITransition> list = new List<ITransition>();

            queue.Enqueue(startNode);
            markedNodes.Add(startNode);
            while (queue.Count > 0)
            {
                INode node = queue.Dequeue();
                result.Enqueue(node);

                list.Clear();
                node.GetTransitions(list);

                for (int i = 0; i < list.Count; ++i)
                {
                    INode destination = list[i].Destination;
                    // Transitions without a destination node are skipped.
                    if (destination == null)
                        continue;

                    if (markedNodes.Contains(destination) == false)
                    {
                        queue.Enqueue(destination);
                        markedNodes.Add(destination);
                    }
                }
            }
        }

        public void SetController(IGraphController controller)
        {
            // The as cast stores null when controller is not a GraphController. Every descendant
            // graph is then given the same controller.
            this.controller = controller as GraphController;
            foreach (SerializedGraph graph in this.GraphsRecursive)
                graph.SetController(controller);
        }
    }
}
