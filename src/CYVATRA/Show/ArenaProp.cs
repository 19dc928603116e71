/*
 * Lets an arena prop be hidden or shown by switching its renderers. A prop marked Complete hides
 * itself on Awake. Show leaves the renderers as authored. Enable and Disable turn every renderer
 * on this object and its active children on or off.
 */
using UnityEngine;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Extensions;

using Object = UnityEngine.Object;

namespace CYVATRA.Show
{
    public sealed class ArenaProp : CachedMonoBehaviour
    {
        public DisplayState display = DisplayState.Show;

        public bool DisplayShow
        {
            get { return display == DisplayState.Show; }
        }

        public bool DisplayComplete
        {
            get { return display == DisplayState.Complete; }
        }

        protected override void Awake()
        {
            base.Awake();

			// Checked once at Awake. Changing the display field later has no effect until Enable
			// or Disable is called.
			if (DisplayComplete)
			{
				Disable();
			}
        }

        public void Enable()
        {
            // GetComponentsInChildren without includeInactive skips renderers on inactive
            // children, so those keep their current state.
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = true;
            }
        }

        public void Disable()
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = false;
            }
        }

        public enum DisplayState
        {
			Show,
            Complete
        }
    }
}
