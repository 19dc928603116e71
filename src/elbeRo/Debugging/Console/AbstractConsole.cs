/*
 * Base for developer console tabs, with empty Dispose and OnGUI hooks to override and a Name
 * defaulting to the runtime class name, which serves as the tab label.
 */
using System;

namespace elbeRo.Debugging.Console
{
    public abstract class AbstractConsole : IConsole, IDisposable
    {
        public virtual string Name
        {
            get
            {
                return GetType().Name;
            }
        }

        protected AbstractConsole() : base()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual void OnGUI()
        {
        }
    }
}
