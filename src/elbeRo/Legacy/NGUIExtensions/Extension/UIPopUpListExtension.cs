using System;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
	/// <summary>
	/// Extension to fix in NGUI provided methods.
	/// </summary>
	public static class UIPopUpListExtension 
	{
		/// <summary>
		/// Matches the first child label's text if there is one, else value. IndexOf gives -1 when
		/// there is no match.
		/// </summary>
		public static int GetSelectedIndex(this UIPopupList list)
		{
			UILabel labelInChildren = list.GetComponentInChildren<UILabel>();
			if (labelInChildren)
				return list.items.IndexOf(labelInChildren.text);

			return list.items.IndexOf(list.value);
		}
	}
}
