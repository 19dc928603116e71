namespace elbeRo.Input
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Extend StandaloneInputModule to expose the last pointer event data.
    /// </summary>
    [AddComponentMenu("elbeRo/Input/Input: Advanced Input Module")]
    public sealed class AdvancedInputModule : StandaloneInputModule
    {
        /// <summary>
        /// Assuming this is the current input module, get it as one
        /// </summary>
        public static AdvancedInputModule Current
        {
            // Null when the current module is another type. It throws if there is no current
            // EventSystem.
            get { return EventSystem.current.currentInputModule as AdvancedInputModule; }
        }
        
        //----------------------------------------------------------------------
        public PointerEventData GetLastPointerEventDataPublic(int id)
        {
            // Exposes the protected base lookup. The result can be null when no pointer data
            // exists for id.
            return base.GetLastPointerEventData(id);
        }
    }
}
