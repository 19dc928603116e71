using System;

namespace elbeRo.Exceptions
{
    /// <summary>
    /// Thrown by code that may only run while the game is playing, never in the editor.
    /// </summary>
    public class PlayingOnlyException : InvalidOperationException
    {
        public PlayingOnlyException()
            : base("This can only be used while the application is playing.")
        {
        }
    }
}
