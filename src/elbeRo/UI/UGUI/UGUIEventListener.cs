/*
 * Lets code attach plain callbacks to an object's pointer events without writing a handler class.
 * Get finds or adds the component, callers assign the delegate fields, and the uGUI event system
 * calls the handler methods, which all pass through Call. The flag is read each time an event
 * arrives, so switching it off silences every delegate without removing any.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace elbeRo.UI.UGUI
{
    /// <summary>
    /// The uGUI counterpart of NGUI's UIEventListener: delegates called by the pointer events
    /// that reach its object. While not Interactable it passes nothing on.
    /// </summary>
    public class UGUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Handlers receive the listener's own GameObject, not the pointer event data.
        /// </summary>
        public delegate void VoidDelegate(GameObject go);

        /// <summary>
        /// These are public fields, so assigning with = replaces any earlier handler, while += adds
        /// to it.
        /// </summary>
        public VoidDelegate onPointerClick;
        public VoidDelegate onPointerDown;
        public VoidDelegate onPointerUp;
        public VoidDelegate onPointerEnter;
        public VoidDelegate onPointerExit;

        [SerializeField]
        private bool interactable = true;

        public bool Interactable
        {
            get { return interactable; }
            set { interactable = value; }
        }

        /// <summary>
        /// The object's listener, added if it has none.
        /// </summary>
        public static UGUIEventListener Get(GameObject go)
        {
            // One listener per object: repeated calls return the component that is already there.
            UGUIEventListener listener = go.GetComponent<UGUIEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<UGUIEventListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Call(onPointerClick);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Call(onPointerDown);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Call(onPointerUp);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Call(onPointerEnter);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Call(onPointerExit);
        }

        private void Call(VoidDelegate handler)
        {
            // An event with no handler assigned is dropped.
            if (interactable && handler != null)
            {
                handler(gameObject);
            }
        }
    }
}
