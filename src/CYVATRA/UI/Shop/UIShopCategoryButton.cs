/*
 * Serves as the tab button of a shop category; ShopCategory switches its background when the
 * category is activated or deactivated.
 */
using System;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Legacy.NGUIExtensions.Extension;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	/// <summary>
	/// Category Button
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/Shop/Category Button")]
	public class UIShopCategoryButton : CachedMonoBehaviour
	{
		[SerializeField]
		private UISprite background;

		[SerializeField]
		private SerializedSprite inactive;

		[SerializeField]
		private SerializedSprite active;

		/// <summary>
		/// Applies the active or inactive background sprite
		/// </summary>
		public void UpdateData(bool active)
		{
			// Failures are logged rather than thrown, so the caller's activation or deactivation
			// carries on.
			try
			{
			    background.ApplySerializedSprite(active ? this.active : inactive, false);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
		}
	}
}
