/*
 * Drives the costume preview dolphin in the shop. The active instance is exposed as Current, and
 * the preview follows costume change events. Selecting a shop item first sends a trail effect from
 * the item to the preview's on-screen position. When the trail arrives, the preview plays audio,
 * switches the costume, spawns an effect and invokes the caller's callback.
 */
using CYVATRA.Shop;
using CYVATRA.Game.Costumes;
using elbeRo.Pooling;
using elbeRo.Extensions;
using UnityEngine;

using System;
using elbeRo.UI.Window;
using elbeRo.General;
using CYVATRA.Game.Dolphin;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/Shop/Shop Preview")]
    public sealed class ShopPreview : CachedMonoBehaviour
    {
        /// <summary>
        /// Set by the most recently enabled preview.
        /// </summary>
        public static ShopPreview Current { get; private set; }

        [SerializeField]
        private GameObject Effect;

        [SerializeField]
        private GameObject Trail;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed in OnEnable and removed in OnDisable, so a disabled preview stops
            // reacting and re-enabling does not add a second handler.
            CYVATRA.Shop.CostumeManager.OnCostumeChanged += HandleCostumeChanged;
            Current = this;
        }

        void OnDisable()
        {
            // Cleared only if no other preview has replaced this one as Current since.
            if (Current == this)
            {
                Current = null;
            }
            CYVATRA.Shop.CostumeManager.OnCostumeChanged -= HandleCostumeChanged;
        }

        private void HandleCostumeChanged(CostumeItem newCostume)
        {
            // Expects a DolphinSpawner on the same object.
            DolphinSpawner dolphinSpawner = GetComponent<DolphinSpawner>();
            dolphinSpawner.SetCostume(newCostume.CostumeId);
        }

        //--------------------------------------------------------
        //Public
        //--------------------------------------------------------

        public void OnSelectItem(ShopItem item, Action<object> onComplete = null, object param = null)
        {
            // The trail is parented to the item's enclosing Menu and starts at the item's world
            // position.
            GameObject trailInstance = GameObjectPool.Instantiate(Trail, item.gameObject.GetComponentInParent<elbeRo.UI.Window.Menu>().transform);
            trailInstance.transform.position = item.cachedTransform.position;
            trailInstance.transform.localScale = Trail.transform.localScale;

            //Transfer the dolphin viewport position into the showcase stage
            Vector3 viewport = Camera.main.WorldToViewportPoint(cachedTransform.position);
            // The main camera's viewport point keeps the preview's distance from that camera in z.
            // ViewportToWorldPoint then uses that z as the depth in the trail layer's camera, so
            // the target sits at the same screen spot in the UI stage.
            viewport = NGUITools.FindCameraForLayer(Trail.layer).ViewportToWorldPoint(viewport);

            // Moves the trail to the target over 0.5 seconds.
            Go.to(trailInstance.transform, 0.5f, new GoTweenConfig().position(viewport).onComplete(goTween =>
                {
                    ParticleSystem particleSystem = trailInstance.GetComponent<ParticleSystem>();
                    // Stop(true) also stops child particle systems.
                    particleSystem.Stop(true);
                    OnCompleteTrail(item, onComplete, param);
                }));
        }

        //--------------------------------------------------------
        //Private
        //--------------------------------------------------------
        private void OnCompleteTrail(ShopItem item, Action<object> onComplete = null, object param = null)
        {
            // Unity's bool conversion also treats a destroyed item as missing.
            if (item)
            {
                item.Costume.CostumePrefab.PlayAudio(DolphinAudio.Choose);
                GetComponent<DolphinSpawner>().SetCostume(item.Costume.CostumeId);

                if (Effect)
                {
                    Vector3 viewport = Camera.main.WorldToViewportPoint(cachedTransform.position);
                    // The effect is placed at the same screen spot as the trail target, using the
                    // camera for the effect's layer.
                    viewport = UICamera.FindCameraForLayer(Effect.layer).cachedCamera.ViewportToWorldPoint(viewport);

                    GameObject effectInstance = GameObjectPool.Instantiate(Effect, item.gameObject.GetComponentInParent<elbeRo.UI.Window.Menu>().transform);
                    effectInstance.transform.position = viewport;
                    effectInstance.transform.rotation = Effect.transform.rotation;
                    effectInstance.transform.localScale = Effect.transform.localScale;
                }
                else
                {
                    Debug.LogWarning("ShopPreview: OnCompleteTrail: effect prefab is missing!");
                }
            }
            else
            {
                Debug.LogWarning("ShopPreview: OnCompleteTrail: shop item is missing!");
            }

            // The callback runs even when the item or effect is missing, so callers are always
            // notified.
            if (onComplete != null)
            {
                onComplete(param);
            }
        }
    }
}
