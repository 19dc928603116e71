/*
 * Holds share text and link fields; every enable runs the UIBase setup and then deactivates its
 * own GameObject.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("elbeRo/UI/UIShareFacebookButton")]
	public class UIShareFacebookButton : UIBase
	{
		public string message;
		public bool localize = false;
		public string link;
		public string linkName;
		public string imageLink;
		public string imageCaption;
		
		protected override void OnEnable ()
		{	
			base.OnEnable();
			NGUITools.SetActive(this.gameObject, false);
		}
	}
}
