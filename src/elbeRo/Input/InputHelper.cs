using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Input
{
    /// <summary>
    /// One view of touches and the mouse. While no finger touches the screen, a held left mouse
    /// button counts as the touch of finger 0.
    /// </summary>
    public static class InputHelper
    {
        /// <summary>
        /// The finger id the mouse stands for.
        /// </summary>
        public const int MouseFingerId = 0;

        private static readonly List<Touch> touches = new List<Touch>();

        public static int TouchCount
        {
            get { return GetTouches().Count; }
        }

        public static IEnumerable<int> FingerIds
        {
            get
            {
                List<Touch> current = GetTouches();
                var ids = new int[current.Count];
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = current[i].fingerId;
                }
                return ids;
            }
        }

        public static bool IsInputAvailable()
        {
            return TouchCount > 0;
        }

        /// <summary>
        /// The screen position of the first touch, or of the mouse.
        /// </summary>
        public static Vector3 GetInputScreenPosition()
        {
            return UnityEngine.Input.touchCount > 0 ? (Vector3)UnityEngine.Input.GetTouch(0).position : UnityEngine.Input.mousePosition;
        }

        /// <summary>
        /// The screen position of the finger; the mouse position when no touch has that id.
        /// </summary>
        public static Vector2 GetTouchLocation(int fingerId)
        {
            List<Touch> current = GetTouches();
            for (int i = 0; i < current.Count; i++)
            {
                if (current[i].fingerId == fingerId)
                {
                    return current[i].position;
                }
            }
            return UnityEngine.Input.mousePosition;
        }

        /// <summary>
        /// The touches of this frame, including the one the mouse stands for (Began on the frame
        /// the button goes down, Ended on the frame it goes up).
        /// </summary>
        internal static List<Touch> GetTouches()
        {
            touches.Clear();
            if (UnityEngine.Input.touchCount > 0)
            {
                touches.AddRange(UnityEngine.Input.touches);
            }
            else if (UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetMouseButtonUp(0))
            {
                var touch = new Touch();
                touch.fingerId = MouseFingerId;
                touch.position = UnityEngine.Input.mousePosition;
                touch.phase = UnityEngine.Input.GetMouseButtonDown(0) ? TouchPhase.Began
                    : UnityEngine.Input.GetMouseButtonUp(0) ? TouchPhase.Ended
                    : TouchPhase.Moved;
                touches.Add(touch);
            }
            return touches;
        }
    }
}
