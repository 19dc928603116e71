using elbeRo.General;
using CYVATRA.UI;
using UnityEngine;

namespace CYVATRA.Show.Tricks
{
	/// <summary>
	/// A helmet in the show that the HUD points at: AddTargetIndicator hands it its target
	/// indicator, which fades out once the helmet leaves the scene.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Tricks/Fire Fighter Helmet")]
	public sealed class FireFighterHelmet : CachedMonoBehaviour
	{
		public UITargetIndicator Indicator { get; set; }

		private void OnDisable()
		{
			if (Indicator)
			{
				Indicator.FadeAndDestroy(0f);
				Indicator = null;
			}
		}
	}
}
