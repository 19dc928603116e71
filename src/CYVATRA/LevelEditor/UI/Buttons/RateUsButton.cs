/*
 * Grid item that re-enables its collider on every enable so it can receive clicks, and forwards
 * each click to RateUsWorld.Instance.TryInteraction.
 */
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    public sealed class RateUsButton : UIGridItem
    {
        #region Protected Methods

        // Called by NGUI
        protected override void OnEnable()
        {
            base.OnEnable();
            GetComponent<Collider>().enabled = true;
        }

        #endregion

        public void OnClick()
        {
            RateUsWorld.Instance.TryInteraction();
        }


    }
}
