using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	/// <summary>
	/// UI layer holding the trainer pop-ups shown over the show, one child each. Leaving or
	/// restarting a level hides all of them at once.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/UITrainerOverlay")]
	public sealed class UITrainerOverlay : MonoBehaviourSingleton<UITrainerOverlay>
	{
		public void HideAll()
		{
			for (int i = 0; i < cachedTransform.childCount; i++)
			{
				NGUITools.SetActive(cachedTransform.GetChild(i).gameObject, false);
			}
		}
	}
}
