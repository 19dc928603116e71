/*
 * Spawns a pooled HUD indicator for this object and then removes itself. Execute places the prefab
 * under the current HUD's POI container, or under the HUD root if there is none. It points the
 * indicator's UITargetIndicator at the target, passes the optional sprite, and links the indicator
 * into an Obstacle or FireFighterHelmet on the same object. It then sends InitIndicator with the
 * instance and destroys this component. Activate runs Execute only when addOnAwake is set.
 */
using CYVATRA.Show.Tricks;
using CYVATRA.UI.Menu;
using UnityEngine;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Pooling;

namespace CYVATRA.UI
{
    [AddComponentMenu("HUD/Add target indicator")]
    public sealed class AddTargetIndicator : CachedMonoBehaviour
    {
        [SerializeField]
        SerializedSprite image;
        public SerializedSprite Image { get { return image; } set { image = value; } }

        [SerializeField]
        GameObject prefab;

        [SerializeField]
        Transform target;

        /// <summary>
        /// Set only by Execute, and stays null when there is no prefab or no active HUD;
        /// SetActiveIndicator then does nothing.
        /// </summary>
        GameObject indicatorInstance;
        [SerializeField]
        bool addOnAwake = true;

        [SerializeField]
        bool showFail = true;

        #region Methods

        public void Activate()
        {
            if (addOnAwake)
            {
                Execute();
            }
        }

        public void Execute()
        {
            if (prefab != null)
            {
                var curHud = AbstractHUDMenu.CurrentHUD;

                if (curHud)
                {
                    Transform parent = curHud.transform;

                    var poiContainer = curHud.PoiContainer;
                    if (poiContainer != null)
                    {
                        parent = poiContainer;
                    }

                    indicatorInstance = GameObjectPool.Instantiate(prefab, parent);
                    // Copies the prefab's local scale so the instance keeps the prefab's size
                    // under its HUD parent.
                    indicatorInstance.transform.localScale = prefab.transform.localScale;

                    var comp = indicatorInstance.GetComponent<UITargetIndicator>();
                    if (comp != null)
                    {
                        // Falls back to this object's own transform when no target is assigned.
                        comp.Target = target == null ? cachedTransform : target;

                        if (Image != null)
                        {
                            comp.SetImage(Image);
                        }
                    }

                    var obs = GetComponent<Obstacle>();
                    if (obs)
                    {
                        obs.indicator = comp;
                        comp.SetTrickId(obs.id);
                        comp.ShowFail = showFail;
                    }

                    var ff = GetComponent<FireFighterHelmet>();
                    if (ff)
                    {
                        ff.Indicator = comp;
                    }
                }
                else
                {
                    Debug.LogWarning("no active hud!", this.gameObject);
                }
            }

            // Sent even when nothing was spawned, in which case the argument is null;
            // DontRequireReceiver lets the call pass when no component handles it.
            SendMessage("InitIndicator", indicatorInstance, SendMessageOptions.DontRequireReceiver);

            // Removing the component after one run means the indicator is spawned once per
            // component.
            Destroy(this);
        }

        public void SetActiveIndicator(bool active)
        {
            if (indicatorInstance)
            {
                indicatorInstance.SetActive(active);
            }
        }

        #endregion
    }
}
