/*
 * Base Unity object for a directed edge that may point at a destination node or at a whole
 * destination graph. It carries slot names, solo and mute flags and a tag, and offers Validate and
 * OnTransitioned hooks for subclasses. GraphUtilities.ValidateTransitions uses Mute, Validate,
 * GetNextNode and OnTransitioned to pick and notify the transition that is taken. Instantiate
 * copies the edge and re-points its four references into a cloned graph tree by matching list
 * positions.
 */
namespace elbeRo.Graphs
{
    using System;
    using UnityEngine;

    [Serializable]
    public abstract class SerializedTransition : AbstractGraphObject, ITransition
    {

        //----------------------------------------------------------------------
        // HIERARCHY
        //----------------------------------------------------------------------
        [SerializeField]
        [HideInInspector]
        protected SerializedNode source;

        [SerializeField]
        [HideInInspector]        
        protected SerializedNode destination;

        [SerializeField]        
        [HideInInspector]
        protected SerializedGraph sourceGraph;

        [SerializeField]        
        [HideInInspector]        
        protected SerializedGraph destinationGraph;

        //----------------------------------------------------------------------
        [SerializeField]
        [HideInInspector]
        private string fromSlot;

        [SerializeField]
        [HideInInspector]
        private string toSlot;

        [SerializeField]
        [HideInInspector]
        private int uniqueNameHash;

        [SerializeField]
        [HideInInspector]
        private bool solo;

        /// <summary>
        /// When set, GraphUtilities.ValidateTransitions skips this transition.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private bool mute;

        [SerializeField]
        [HideInInspector]
        private string tag = "Untagged";

        /////////////////////////////////////////////////////////////////////////
        protected SerializedTransition()
        {

        }

        //----------------------------------------------------------------------
        public INode Source
        {
            get { return source; }
        }

        public INode Destination
        {
            get { return destination; }
        }

        public IGraph SourceGraph
        {
            get { return sourceGraph; }
        }

        public IGraph DestinationGraph
        {
            get { return destinationGraph; }
        }

        public string UniqueName
        {
            get { return this.name; }
        }
        
        public int UniqueNameHash
        {
            get { return uniqueNameHash; }
        }

        public bool Solo
        {
            get { return solo; }
        }

        public bool Mute
        {
            get { return mute; }
        }

        public string FromSlot
        {
            get { return fromSlot; }
        }

        public string ToSlot
        {
            get { return toSlot; }
        }

        public override IGraphController Controller
        {
            get 
            {
                // The source node's controller is used first, then the source graph's, and null
                // when there is neither. Unity's bool conversion treats destroyed objects as
                // missing.
                if (source)
                    return Source.Controller;

                if (sourceGraph)
                    return sourceGraph.Controller;   

                return null;
            }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        //----------------------------------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            hideFlags = HideFlags.DontSave;

            // Empty slot names default to "Out" and "In" on enable, so a lookup for slot "Out"
            // matches transitions that never set one.
            if (string.IsNullOrEmpty(fromSlot))
                fromSlot = "Out";

            if (string.IsNullOrEmpty(toSlot))
                toSlot = "In";
        }

        //----------------------------------------------------------------------
        protected virtual void OnDestroy()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// This is called when transition has transitioned.
        /// </summary>
        public virtual void OnTransitioned()
        {
        }

        //----------------------------------------------------------------------
        public bool CompareTag(string tag)
        {
            return this.Tag.CompareTo(tag) == 0;
        }

        //----------------------------------------------------------------------
        public virtual INode GetNextNode()
        {
            // A destination graph takes priority: its first valid node is returned, which is
            // DefaultNode unless a subclass overrides GetFirstValidNode. Otherwise Destination is
            // returned, which may be null.
            if (DestinationGraph != null)
                return DestinationGraph.GetFirstValidNode();

            return Destination;
        }

        //----------------------------------------------------------------------
        public virtual bool Validate()
        {
            // The base version accepts every time; subclasses override it to add conditions.
            return true;
        }

        //======================================================================
        // CLONING
        //======================================================================
        //----------------------------------------------------------------------
        public virtual UnityEngine.Object Instantiate(IGraph sourceGraph, IGraph clonedGraph, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // GraphsRecursive omits the graph it is called on, so sourceGraph is appended and has
            // an index even when it is the root. The cloned list gets clonedGraph in the same
            // place. With root R as sourceGraph, children A and B, and A's child C, the list is
            // [A, B, C, R], and a destinationGraph of B at index 1 maps to the clone's B.
            var indexedNodes = sourceGraph.Root.GraphsRecursive;
            indexedNodes.Add(sourceGraph);

            var indexedClonedNodes = clonedGraph.Root.GraphsRecursive;
            indexedClonedNodes.Add(clonedGraph);

            var nodes = sourceGraph.Root.NodesRecursive;
            var clonedNodes = clonedGraph.Root.NodesRecursive;
            
            SerializedTransition newTransition = UnityEngine.Object.Instantiate(this) as SerializedTransition;
            newTransition.name = this.name;
            newTransition.hideFlags = hideFlags;
            
            // Each reference on the copy is looked up in the source lists and replaced by the
            // entry at the same index in the cloned lists, or by null when it is absent. A
            // destination at index 4 of the source node list becomes entry 4 of the cloned list.
            var source_ = nodes.IndexOf(newTransition.source);
            newTransition.source = source_ < 0 ? null : (SerializedNode)clonedNodes[source_];

            var destination_ = nodes.IndexOf(newTransition.destination);
            newTransition.destination = destination_ < 0 ? null : (SerializedNode)clonedNodes[destination_];

            var destinationGraph_ = indexedNodes.IndexOf(newTransition.destinationGraph);
            newTransition.destinationGraph = destinationGraph_ < 0 ? null : (SerializedGraph)indexedClonedNodes[destinationGraph_]; 

            var sourceGraph_ = indexedNodes.IndexOf(newTransition.sourceGraph);
            newTransition.sourceGraph = sourceGraph_ < 0 ? null :(SerializedGraph) indexedClonedNodes[sourceGraph_];
                        
            return newTransition;
        }
    }
}
