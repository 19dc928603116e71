using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Pooling;

using UnityEngine;

namespace CYVATRA.Game.DressUp.UI
{
    /// <summary>
    /// One cell of the dress-up grid: the item's UI prefab (or its icon when it has none), a
    /// marker while the preview dolphin wears it and a lock while it is not owned.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/Dress Up Item")]
    public class UIDressUpItem : CachedMonoBehaviour
    {
        [SerializeField, VerifyNotNull]
        UISprite icon;

        /// <summary>
        /// Parent of the item's UI prefab instance.
        /// </summary>
        [SerializeField, VerifyNotNull]
        Transform previewContainer;

        [SerializeField]
        GameObject equippedMarker;

        [SerializeField]
        GameObject lockIcon;

        GameObject previewInstance;

        public DressUpItem CurrentItem { get; private set; }

        /// <summary>
        /// Shows a new item. The previous item's prefab instance goes back to the pool.
        /// </summary>
        public void UpdateData(DressUpItem item, bool equipped)
        {
            if (CurrentItem != item)
            {
                if (previewInstance)
                {
                    GameObjectPool.ReturnToPool(previewInstance);
                    previewInstance = null;
                }

                CurrentItem = item;

                if (item.PrizeUIPrefab)
                {
                    previewInstance = GameObjectPool.Instantiate(item.PrizeUIPrefab, previewContainer, previewContainer.position, previewContainer.rotation);
                }
                else
                {
                    icon.ApplySerializedSprite(item.PrizeIcon, false, true);
                }

                NGUITools.SetActive(icon.gameObject, previewInstance == null);
            }

            UpdateData(equipped);
        }

        /// <summary>
        /// Refreshes the equipped marker and the lock of the current item.
        /// </summary>
        public void UpdateData(bool equipped)
        {
            NGUITools.SetActive(equippedMarker, equipped);
            NGUITools.SetActive(lockIcon, CurrentItem && !CurrentItem.IsUnlocked);
        }
    }
}
