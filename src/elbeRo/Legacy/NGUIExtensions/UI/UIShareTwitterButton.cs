/*
 * Holds a share message and image; every enable runs the UIBase setup and then deactivates its own
 * GameObject.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("elbeRo/UI/UIShareTwitterButton")]
	public class UIShareTwitterButton : UIBase
	{
		public string message;
		public bool localize = false;
		
		public Texture2D image;
		
		protected override void OnEnable ()
		{
			base.OnEnable();
			NGUITools.SetActive(this.gameObject, false);
		}
		
		/// <summary>
		/// Empty virtual hook for subclasses to override.
		/// </summary>
		protected virtual void OnPostCompleted ()
		{
		}
	}
}
