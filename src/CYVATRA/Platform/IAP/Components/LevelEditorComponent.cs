/*
 * In-app purchase component for the level editor item. On purchase or restore it unlocks every
 * editor item and then broadcasts UnlockEditorItemsBoughtEvent with no payload.
 */
using UnityEngine;
using elbeRo.EventSystems;
using CYVATRA.Events;
using CYVATRA.LevelEditor.UI;
using CYVATRA;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Platform.IAP;

namespace CYVATRA.Platform.IAP.Components
{
    [AddComponentMenu("LevelEditor")]
	public sealed class LevelEditorComponent : AbstractIAPItemComponent 
	{
		#region Public methods

        public override void OnPurchased (bool restored)
		{
			//Set all items to available for buying in the editor
			CYVATRA.LevelEditor.Utilities.UnlockAllEditorItems ();
			// Sent after the unlock, so listeners that react to the event see the items already
			// unlocked.
			EventSystem.Instance.SendEvent<UnlockEditorItemsBoughtEvent> (null);
		}
		#endregion
	}
}
