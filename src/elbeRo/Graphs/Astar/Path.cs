using System.Collections;
using System.Collections.Generic;

namespace elbeRo.Graphs.Astar
{
    /// <summary>
    /// An immutable path: the last step plus the path before it, with the total cost so far.
    /// Paths that share a beginning share its steps. Enumeration runs from the last step back to
    /// the first.
    /// </summary>
    public class Path<T> : IEnumerable<T>
    {
        public T LastStep { get; private set; }

        public Path<T> PreviousSteps { get; private set; }

        public double TotalCost { get; private set; }

        private Path(T lastStep, Path<T> previousSteps, double totalCost)
        {
            LastStep = lastStep;
            PreviousSteps = previousSteps;
            TotalCost = totalCost;
        }

        public Path(T start) : this(start, null, 0)
        {
        }

        public Path<T> AddStep(T step, double stepCost)
        {
            return new Path<T>(step, this, TotalCost + stepCost);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (Path<T> path = this; path != null; path = path.PreviousSteps)
                yield return path.LastStep;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
