using UnityEngine;

namespace CYVATRA.UI
{
	/// <summary>
	/// The game's UI extension methods. Code inside CYVATRA.UI, or with "using CYVATRA.UI", sees
	/// them; UILevelSelectionGrid also names the class as "Extension".
	/// </summary>
	public static class Extension
	{
		/// <summary>
		/// Sets the saturation of every UISaturation on the object and below it, inactive ones
		/// included: 1 is full colour, 0 grey.
		/// </summary>
		public static void SetSaturation(this GameObject gameObject, float saturation)
		{
			UISaturation[] items = gameObject.GetComponentsInChildren<UISaturation>(true);
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Saturation = saturation;
			}
		}
	}
}
