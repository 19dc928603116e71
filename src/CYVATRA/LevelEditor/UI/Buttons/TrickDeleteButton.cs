using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Audio;
using CYVATRA.LevelEditor.UI.DragDrop;
using CYVATRA.LevelEditor.Tricks;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// Represents the delete button of a trick. Deletes the trick and puts it back to the pool.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Trick Delete Button")]
    public sealed class TrickDeleteButton : CachedMonoBehaviour
    {
        #region Editor Fields

        [SerializeField]
        private GameObject trickItem;
        [SerializeField]
        private AudioObject deleteSound;

        #endregion

        #region Public Methods
        /// <summary>
        /// Deletes the trick item. Updates the tricksets, the parent and puts the trick in the Pool.
        /// </summary>
        public void DeleteTrickItem()
        {
            if (trickItem)
            {
                // The button is moved under the trick item so that destroying the item below
                // destroys this button with it.
                transform.parent = trickItem.transform; 
                this.gameObject.layer = trickItem.gameObject.layer;
                TrickUIItem original = trickItem.GetComponent<TrickUIItem>();
                if(original)
                {
                    // One placed trick is removed from the current trickset count. Its palette
                    // original gets one back so the trick can be placed again.
                    original.LevelEditorMenu.CurrentObjectAmount[original.LevelEditorMenu.CurrentTrickset]--;
                    TrickUIItem item = original.Original;
                    item.ChangeAmount(item.LevelEditorMenu.CurrentTrickset, 1);
                }

                TrickWorldItem worldItem = original.WorldObjectInstance.GetComponent<TrickWorldItem>();
                worldItem.HighlightMesh(false);
                
                if (deleteSound != null)
                {
                    AudioManager.Play(deleteSound, null);
                }

                // The world object goes back to the pool instead of being destroyed. Empty
                // tricksets are checked only after the counts have changed.
                GameObjectPool.ReturnToPool(original.WorldObjectInstance);
                original.LevelEditorMenu.CheckEmptyTricksets();
                Destroy(trickItem.gameObject);
            }
        }

        #endregion
    }
}
