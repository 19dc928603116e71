using System.Collections.Generic;

namespace elbeRo.Graphs.Astar
{
    /// <summary>
    /// A graph node as the path search sees it: the node and the transitions leading from it to
    /// its neighbours.
    /// </summary>
    public class AstarNode : IHasNeighbours<AstarNode>
    {
        private readonly Dictionary<AstarNode, ITransition> neighbours = new Dictionary<AstarNode, ITransition>();

        public AstarNode(INode node)
        {
            Node = node;
        }

        public INode Node { get; private set; }

        public IEnumerable<AstarNode> Neighbors
        {
            get { return neighbours.Keys; }
        }

        /// <summary>
        /// Links a neighbour; the first transition found towards it is the one kept.
        /// </summary>
        public void AddNeighbor(AstarNode neighbour, ITransition transition)
        {
            if (!neighbours.ContainsKey(neighbour))
                neighbours.Add(neighbour, transition);
        }

        /// <summary>
        /// The transition leading to the neighbour, or null if it is not a neighbour.
        /// </summary>
        public ITransition GetTransitionToNeighbor(AstarNode neighbour)
        {
            ITransition transition;
            return neighbours.TryGetValue(neighbour, out transition) ? transition : null;
        }
    }
}
