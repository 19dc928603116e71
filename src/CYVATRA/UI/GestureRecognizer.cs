/*
 * Detects taps by polling InputHelper once per frame. On the frame input appears, it records the
 * start position and time. On the frame input disappears, it compares the last position seen
 * during the press with the start position. If the press moved at most TabDelta and lasted less
 * than TabTime seconds, it raises the static onGestureTab event with the start position. Because
 * the event is static, subscribers hear taps from every GestureRecognizer instance.
 */
using elbeRo.General;
using elbeRo.Utilities;
using elbeRo.Input;
using UnityEngine;

namespace CYVATRA.UI
{
	[AddComponentMenu("EvdaTia/Input/GestureRecognizer")]
	public class GestureRecognizer : CachedMonoBehaviour
	{
        public delegate void GestureTabDelegate(Vector3 screenPosition);

        public static event GestureTabDelegate onGestureTab;

		private Vector3 startTabPosition;
		private float startTabTime;

        private Vector3 currentInputPosition;
        private bool hasTouch = false;

        [SerializeField] private float TabTime = 0.1f;
        [SerializeField] private float TabDelta = 1f;

        private void Update()
        {
            bool prevHasTouch = hasTouch;
            // prevHasTouch holds the state from the previous frame, so the two checks below each
            // fire once per press.
            hasTouch = InputHelper.IsInputAvailable();            

            if (hasTouch)
            {
                // The position is only refreshed while input exists, so on the release frame it
                // still holds the last pressed position.
                currentInputPosition = InputHelper.GetInputScreenPosition();
            }
            
            if (hasTouch && !prevHasTouch)
            {
                startTabPosition = currentInputPosition;
                startTabTime = Time.time;
                // The press frame only records the start; the release test cannot apply until a
                // later frame.
                return;
            }

            if (!hasTouch && prevHasTouch)
            {
                float dist = (startTabPosition - currentInputPosition).sqrMagnitude;
                // Squared lengths avoid a square root. With the defaults, the finger may move at
                // most 1 screen unit, and a press of exactly 0.1 s already fails the strict time
                // test.
                if (dist <= (TabDelta * TabDelta) && Time.time - startTabTime < TabTime)
                {
                    if (onGestureTab != null)
                    {
                        onGestureTab(startTabPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the tap event at the touch's position with no distance or duration checks.
        /// </summary>
        private void TouchEnd(Touch evt)
        {
            if (onGestureTab != null)
            {
                onGestureTab(evt.position);
            }
        }
	}
}
