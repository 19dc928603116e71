using System;
using System.Collections.Generic;

namespace elbeRo.Graphs.Astar
{
    public static class AstarUtility
    {
        /// <summary>
        /// Builds the search graph of a graph hierarchy: one AstarNode per accepted node, linked
        /// along the accepted transitions. A transition into a graph leads to that graph's default
        /// node. map tells the AstarNode of each graph node.
        /// </summary>
        public static List<AstarNode> CreateGraph(IGraph graph, out Dictionary<INode, AstarNode> map,
            Predicate<INode> nodePredicate, Predicate<ITransition> transitionPredicate)
        {
            map = new Dictionary<INode, AstarNode>();
            var result = new List<AstarNode>();

            foreach (INode node in graph.NodesRecursive)
            {
                if (node == null || map.ContainsKey(node) || (nodePredicate != null && !nodePredicate(node)))
                    continue;

                var astarNode = new AstarNode(node);
                map.Add(node, astarNode);
                result.Add(astarNode);
            }

            var transitions = new List<ITransition>();
            foreach (AstarNode astarNode in result)
            {
                transitions.Clear();
                astarNode.Node.GetTransitions(transitions);
                foreach (ITransition transition in transitions)
                {
                    if (transitionPredicate != null && !transitionPredicate(transition))
                        continue;

                    INode destination = transition.Destination;
                    if (destination == null && transition.DestinationGraph != null)
                        destination = transition.DestinationGraph.DefaultNode;

                    AstarNode neighbour;
                    if (destination != null && map.TryGetValue(destination, out neighbour))
                        astarNode.AddNeighbor(neighbour, transition);
                }
            }

            return result;
        }
    }
}
