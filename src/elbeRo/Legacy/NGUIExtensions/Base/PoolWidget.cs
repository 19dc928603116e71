using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.Base {
	/// <summary>
	/// <para>This is used for UI-widgets which get pooled</para>
	/// <para>When returned to pool, color or alpha may be changed from a previsous pooling, this class restores the color.</para>
	/// </summary>
	[AddComponentMenu("elbeRo/Base/PoolWidget")]
	public class PoolWidget : elbeRo.General.CachedMonoBehaviour 
	{
		/// <summary>
		/// Filled once in Awake, including inactive children; widgets added later are never
		/// restored.
		/// </summary>
		Dictionary<UIWidget, Color> colors = new Dictionary<UIWidget, Color>();
	
		protected override void Awake()
		{
			base.Awake();
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
			{
				colors[widget] = widget.color;
			}
		}
	
		/// <summary>
		/// Writes back every color captured in Awake, alpha included.
		/// </summary>
		private void OnReturnedToPool()
		{
			foreach (KeyValuePair<UIWidget, Color> entry in colors)
			{
				entry.Key.color = entry.Value;
			}
		}
	}

}
