using System;
using System.Collections.Generic;

namespace elbeRo.Graphs.Astar
{
    /// <summary>
    /// A* search over nodes that know their neighbours.
    /// </summary>
    public static class Astar
    {
        /// <summary>
        /// Returns the cheapest path from start to destination (enumerated from the destination
        /// back), or null when the destination cannot be reached. distance gives the cost of a step
        /// between neighbours, estimate the remaining cost from a node (it must not overestimate).
        /// </summary>
        internal static Path<TNode> FindPath<TNode>(TNode start, TNode destination,
            Func<TNode, TNode, double> distance, Func<TNode, double> estimate)
            where TNode : IHasNeighbours<TNode>
        {
            var closed = new HashSet<TNode>();
            var queue = new PriorityQueue<Path<TNode>, double>();
            queue.Enqueue(new Path<TNode>(start), 0);

            while (queue.Count > 0)
            {
                var path = queue.Dequeue();
                if (closed.Contains(path.LastStep))
                    continue;

                if (path.LastStep.Equals(destination))
                    return path;

                closed.Add(path.LastStep);
                foreach (TNode neighbour in path.LastStep.Neighbors)
                {
                    var newPath = path.AddStep(neighbour, distance(path.LastStep, neighbour));
                    queue.Enqueue(newPath, newPath.TotalCost + estimate(neighbour));
                }
            }

            return null;
        }
    }
}
