/*
 * A named debug console panel that is drawn in OnGUI and disposed when done.
 */
using System;

namespace elbeRo.Debugging.Console
{
    public interface IConsole : IDisposable
    {
        string Name { get; }
        void OnGUI();
    }
}
