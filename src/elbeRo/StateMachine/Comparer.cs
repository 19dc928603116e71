using System.Collections.Generic;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines all operators supported by the system.
    /// </summary>
    public enum Comparer
    {
        /// <summary>
        /// NotEqual is zero, so an unset operator reads as NotEqual, not Equal.
        /// </summary>
        NotEqual,
        Equal,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual
    }
}
