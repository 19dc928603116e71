namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// Defines the interface of a parameter of a state-machine controller: a named, typed value
    /// that actions write and conditions read.
    /// </summary>
    public interface IStateMachineParameter
    {
        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the parameter, the hash of its name.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        ParameterType Type { get; }

        /// <summary>
        /// Gets or sets the value, boxed.
        /// </summary>
        object Value { get; set; }
    }
}
