/*
 * A dialog with no data and no default action; Show only opens it through ShowInternal.
 */
using elbeRo.Localization;
using elbeRo.UI.Window;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class RotateScreenDialogue : AbstractDialog<RotateScreenDialogue>
	{
		public void Show(){
			ShowInternal();
		}

		public override void UpdateData() { }

		protected override void PerformDefaultAction() { }
	}
}
