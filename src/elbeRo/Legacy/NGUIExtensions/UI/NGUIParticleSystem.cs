/*
 * Puts the renderers of a particle object into the sorting layer of the nearest UIPanel above it,
 * with a sortingOrder of that panel's order plus offset. This lets them draw in order with the
 * panel's NGUI content. It runs on Awake and whenever the transform's parent changes;
 * UpdateSortingOrder can also be called directly. The static renderers list is a scratch buffer
 * shared by every instance and is emptied after each pass.
 */
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.General;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
    /// <summary>
    /// Add to a ParticleSystem to sort with NGUI
    /// </summary>
    [ExecuteInEditMode]

    [AddComponentMenu("elbeRo/NGUI/NGUI: ParticleSystem")]
    public class NGUIParticleSystem : CachedMonoBehaviour
    {
        static List<Renderer> renderers = new List<Renderer>();

        [SerializeField] [HideInInspector] [Spinner(1f)] int depth;
        [SerializeField] [HideInInspector] bool includeChildren = true;
        [HideInInspector] [SerializeField] [Spinner(1f)] int offset = 1;

        protected override void Awake()
        {
            base.Awake();
            UpdateSortingOrder();
        }

        void OnTransformParentChanged()
        {
            UpdateSortingOrder();
        }

        public void UpdateSortingOrder()
        {
            UIPanel panel = GetComponentInParent<UIPanel>();
            if (panel)
            {
                if (includeChildren)
                {
                    // This list overload refills renderers with this object's renderer and every
                    // child renderer, inactive ones included.
                    GetComponentsInChildren<Renderer>(true, renderers);
                }
                else
                {
                    renderers.Clear();
                    Renderer renderer = GetComponent<Renderer>();
                    if (renderer)
                    {
                        renderers.Add(renderer);
                    }
                }

                int count = renderers.Count;
                for (int i = 0; i < count; i++)
                {
                    renderers[i].sortingLayerName = panel.sortingLayerName;
                    // A panel with sortingOrder 3 and offset 1 gives every renderer sortingOrder
                    // 4.
                    renderers[i].sortingOrder = panel.sortingOrder + offset;
                }
            }
            // Emptying the shared list after each call keeps it from holding renderer references
            // between calls, including when no panel was found.
            renderers.Clear();
        }
    }
}
