using UnityEngine;

namespace elbeRo.Debugging
{
    /// <summary>
    /// The framework's log, written through Unity's Debug.
    /// </summary>
    public static class AltaroLog
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }



    }
}
