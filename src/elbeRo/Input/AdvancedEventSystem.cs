/*
 * Event system that sets the drag threshold from the screen's DPI. With the default values, 100
 * DPI gives 8 pixels and 300 DPI gives 24.
 */
namespace elbeRo.Input
{
    using UnityEngine.EventSystems;
    using UnityEngine;

    /// <summary>
    /// Extend EventSystem in order to pixel pragthreshold in runtime
    /// </summary>
    [AddComponentMenu("elbeRo/Input/Advanced Event System")]
    public class AdvancedEventSystem : EventSystem
    {
        [SerializeField]
        private int referenceDPI = 100;

        [Tooltip("Distance in percentage while referenceDPI is 100")]
        [SerializeField]
        private float referencePixelDrag = 8;

        protected override void Awake()
        {
            base.Awake();            
            UpdatePixelDrag();
        }

        //----------------------------------------------------------------------
        public void UpdatePixelDrag()
        {
            // The result is rounded to whole pixels, and a Screen.dpi of 0 gives a threshold of 0.
            // Awake applies it only once, so call this again if the DPI changes.
            pixelDragThreshold = Mathf.RoundToInt((Screen.dpi / (float)referenceDPI) * referencePixelDrag);
        }
    }
}
