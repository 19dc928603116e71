/*
 * Internal to the assembly: a node that lists its neighbours for A* search.
 */
using System.Collections.Generic;

namespace elbeRo.Graphs.Astar
{
    internal interface IHasNeighbours<N>
    {
        IEnumerable<N> Neighbors { get; }
    }
}
