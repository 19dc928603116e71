/*
 * Finds a route between two nodes with an A* search. The graph is first converted into AstarNode
 * objects through AstarUtility.CreateGraph, and the start and end nodes are looked up in the map
 * that call returns. The path found is then appended to a list supplied by the caller. Every
 * transition costs the same and the estimate is constant, so a route's length is its number of
 * transitions.
 */
namespace elbeRo.Graphs
{
    using System.Collections.Generic;
    using Astar;
    using System.Linq;
    using UnityEngine;

    public static class GraphControllerExtension
    {
        //----------------------------------------------------------------------
        // GetPath
        //----------------------------------------------------------------------
        public static void GetPath(this IGraph graph, IList<INode> list, INode from, INode to)
        {
            IGraph graph_ = graph;

            // we create an AstarNode graph
            System.Predicate<INode> predicate = ValidateNode;
            System.Predicate<ITransition> predicateT = ValidateTransition;

            Dictionary<INode, AstarNode> dico;
            
            // dico maps each original INode to its AstarNode. Both filters accept everything, so
            // no node or transition is dropped from the search graph.
            List<AstarNode> startGraph = AstarUtility.CreateGraph(graph_, out dico, predicate, predicateT);

            AstarNode startAstarNode;
            // A missing start or end node logs an error and returns with list untouched.
            if(dico.TryGetValue(from, out startAstarNode) == false)
            {
                Debug.LogError("Start node not found");
                return;
            }

            AstarNode endAstarNode;
            if (dico.TryGetValue(to, out endAstarNode) == false)
            {
                Debug.LogError("End node not found");
                return;
            }

            AstarNode start = startAstarNode;
            AstarNode end = endAstarNode;

            Path<AstarNode> path = elbeRo.Graphs.Astar.Astar.FindPath(start, end, Distance, Estimate);
            if (path != null)
            {
                // list is not cleared first, so found nodes follow whatever it already holds. They
                // are added in reverse of the order the path yields them, and a null path adds
                // nothing.
                foreach (AstarNode node in path.Reverse())
                    list.Add(node.Node);
            }
        }

        //----------------------------------------------------------------------
        private static double Distance(AstarNode a, AstarNode b)
        {
            // The cost is 1 when a has a transition to b and float.MaxValue otherwise, so a
            // two-hop route scores 2.
            ITransition transition = a.GetTransitionToNeighbor(b);
            if (transition != null)
                return 1.0D;

            return float.MaxValue;
        }

        //----------------------------------------------------------------------
        private static double Estimate(AstarNode node)
        {
            // The estimate is the same for every node, so the search order rests on the
            // accumulated cost.
            return 1;
        }

        //----------------------------------------------------------------------
        private static bool ValidateNode(INode node)
        {
            return true;
        }

        //----------------------------------------------------------------------
        private static bool ValidateTransition(ITransition transition)
        {
            return true;
        }
    }
}
