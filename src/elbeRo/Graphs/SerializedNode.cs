/*
 * Base Unity object for a graph node that keeps its owning graph, a tag and an ordered list of
 * outgoing transitions, which it owns and destroys. Queries filter that list by destination node,
 * destination graph or slot name. GetNextNode hands the whole list to
 * GraphUtilities.ValidateTransitions to choose where to go next. Cloning is split: Instantiate
 * copies the node under a new parent graph, and InstantiateTransitions later fills the copy with
 * transition clones mapped into the cloned tree.
 */
namespace elbeRo.Graphs
{
    using elbeRo.AssetVerifier.Attributes;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [Serializable]
    public abstract class SerializedNode : AbstractGraphObject, INode
    {
        /// <summary>
        /// The owning graph. Controller is read from this graph's Root.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private SerializedGraph parent;
        
        [SerializeField]
        private string tag = "Untagged";

        [SerializeField]
        [HideInInspector]
        protected Vector3 position = Vector3.zero;

        [HideInInspector]
        [VerifyContiguous]
        [SerializeField]        
        protected List<SerializedTransition> transitions;

        ////////////////////////////////////////////////////////////////////////
        protected SerializedNode()
        {
        }

        public IGraph Parent
        {
            get { return parent; }
        }

        public string Tag
        {
            get{ return tag; }
            set { tag = value; }
        }

        public override IGraphController Controller
        {
            get { return Parent.Root.Controller; }
        }

        public int NumTransitions
        {
            get { return transitions.Count; }
        }

        public string UniqueName
        {
            get { return name; }
        }

        //======================================================================
        protected override void OnEnable()
        {
            base.OnEnable();
            // A null or empty tag is reset to "Untagged", and a missing transition list is
            // created, so the query methods can index it directly.
            if (string.IsNullOrEmpty(tag))
                tag = "Untagged";

            if (transitions == null)
                transitions = new List<SerializedTransition>();

            hideFlags = HideFlags.DontSave;
        }

        //----------------------------------------------------------------------
        protected virtual void OnDestroy()
        {
            DestroyAllTransitions();
        }

        //----------------------------------------------------------------------
        private void DestroyAllTransitions()
        {
            int count = transitions.Count;
            int i = count;

            // Destroys every owned transition, from last to first. The list itself keeps the
            // references.
            while ((--i) >= 0)
            {
                var transition = transitions[i];
                Destroy(transition);
            }
        }

        //----------------------------------------------------------------------
        // Instantiate
        //----------------------------------------------------------------------
        public virtual UnityEngine.Object Instantiate(IGraph parent, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            SerializedNode node = UnityEngine.Object.Instantiate(this) as SerializedNode;
            node.name = this.name;
            node.hideFlags = hideFlags;            

            // Cast to SerializedGraph, so any other IGraph implementation leaves parent null.
            // Transitions are not cloned here.
            node.parent = parent as SerializedGraph;
            
            return node;
        }

        //----------------------------------------------------------------------
        public virtual void InstantiateTransitions(IGraph graph, IGraph targetGraph, SerializedNode target, HideFlags hideFlags = HideFlags.HideAndDontSave)
        {
            // Whatever target holds is discarded and replaced by clones of this node's non-null
            // transitions, in order. Skipped nulls make the target's list shorter than the
            // source's.
            target.transitions.Clear();

            var count = transitions.Count;
            for (int i = 0; i < count; ++i)
            {
                var transition = transitions[i];
                if (transition == null)
                    continue;

                // graph and targetGraph let the clone map its endpoints from the source tree to
                // the cloned tree by position.
                var clonedTransition = transition.Instantiate(graph, targetGraph, hideFlags) as SerializedTransition;
                target.transitions.Add(clonedTransition);
            }
        }

        //----------------------------------------------------------------------
        private static IList<ITransition> cachedValidatingTransitions = new List<ITransition>();

        //======================================================================
        // INTERFACE INode
        //======================================================================

        //----------------------------------------------------------------------
        public virtual INode GetNextNode()
        {
            // A single static list shared by every node is cleared and refilled on each call with
            // all of this node's transitions, with no slot filter. The first eligible transition
            // in that list decides the result, which is null if none qualifies.
            cachedValidatingTransitions.Clear();
            GetTransitions(cachedValidatingTransitions);
            return GraphUtilities.ValidateTransitions(cachedValidatingTransitions);
        }

        //----------------------------------------------------------------------
        public bool CompareTag(string tag)
        {
            // string.CompareTo is a culture-sensitive comparison; the method returns true when it
            // reports equality.
            return this.Tag.CompareTo(tag) == 0;
        }

        //----------------------------------------------------------------------
        public bool HasTransitionToNode(INode node)
        {
            return transitions.Any(t => t.Destination == node);
        }

        //----------------------------------------------------------------------
        public void GetTransitionsToNode(IList<ITransition> result, INode destinationNode)
        {
            for (int i = 0; i < transitions.Count; ++i)
            {
                var transition = transitions[i];
                // Unity's bool conversion treats a missing or destroyed transition as false. Such
                // entries are logged and skipped rather than matched.
                if (transition)
                {
                    if (transition.Destination == destinationNode)
                    {
                        result.Add(transition);
                    }
                }
                else
                {
                    Debug.LogError("Transition is null" + this.UniqueName + " " + this.Controller.Name, this);
                }
            }
        }

        //----------------------------------------------------------------------
        public void GetTransitionsToGraph(IList<ITransition> result, IGraph destinationGraph)
        {
            for (int i = 0; i < transitions.Count; ++i)
            {
                if (transitions[i].DestinationGraph == destinationGraph)
                {
                    result.Add(transitions[i]);
                }
            }
        }
        
        //----------------------------------------------------------------------
        public void GetTransitions(IList<ITransition> result, string slotName = null)
        {
            for (int i = 0; i < transitions.Count; ++i)
            {
                var transition = transitions[i];
                // A null or empty slotName returns every transition. Otherwise only transitions
                // whose FromSlot equals it are returned, for example "Out", the value OnEnable
                // gives an unset slot. Matches are appended to result without clearing it.
                if (string.IsNullOrEmpty(slotName) || transition.FromSlot == slotName)
                    result.Add(transitions[i]);
            }
        }

        //======================================================================
        //----------------------------------------------------------------------
        public ITransition GetTransitionAt(int index)
        {
            return transitions[index];
        }
    }
}
