using UnityEngine;
using elbeRo.Database;
using elbeRo.General;

namespace elbeRo.General
{
    /// <summary>
    /// Defines the interface for an component that can be paused and then 
    /// continued in the future.
    /// <seealso cref="IReset"/>
    /// </summary>
    public interface IPausable
    {
        /// <summary>
        /// Gets a value that indicates wether or not this asset has been paused.
        /// </summary>
        bool IsPaused { get; }

        /// <summary>
        /// Pauses the current asset and returns <b>true</b> on success. If this component
        /// is already paused, then this method will return <b>false</b>.
        /// </summary>
        bool Pause();

        /// <summary>
        /// Continues the current paused asset and returns <b>true</b> on success. If this component
        /// is not paused, then this method will return <b>false</b>.
        /// </summary>
        bool Continue();
    }

    /// <summary>
    /// Defines the interface for a component that will reset its internal data
    /// to its initial value.
    /// <seealso cref="IPausable"/>
    /// </summary>
    public interface IReset
    {
        /// <summary>
        /// Resets the component to its initial value. State and Conditions use this
        /// to reset effects and sound when the state is being excited.
        /// </summary>
        void DoReset();
    }
}
