using System;
using elbeRo.Graphs;
using Debug = elbeRo.Debugging.AltaroLog;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface of a conditional object, which is a graph object
    /// on which conditions can be attached to.
    /// </summary>
    public interface IConditionalObject : IGraphObject
    {
        /// <summary>
        /// Gets an array of all conditional types supported by the object.
        /// </summary>
        Type[] ConditionTypes { get; }

        /// <summary>
        /// Gets the number of conditions attached to this object.
        /// </summary>
        int NumConditions { get; }

        /// <summary>
        /// Validates this object by validating all attached conditions. The object
        /// is valid if all conditions attached to this object are valid.
        /// </summary>
        bool Validate();
    }
}
