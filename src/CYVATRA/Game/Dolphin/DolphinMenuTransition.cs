/*
 * Fires animator triggers on the dolphin and the camera when the menu system switches menus. While
 * enabled, it listens for MenuSwitchEvent, finds the transition whose to matches the new menu's
 * name, and sets that entry's eventName on whichever animators are assigned.
 */
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using System.Linq;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
	[System.Serializable]
	public class DolphinTransition
	{
		public string to;
		public string eventName = "event";
	}

	[AddComponentMenu("CYVATRA/Dolphin/DolphinMenuTransition")]
	public sealed class DolphinMenuTransition : MonoBehaviour
	{
		[SerializeField]
		private Animator dolphinAnimator;

		[SerializeField]
		private Animator cameraAnimator;

		[SerializeField, HideInInspector]
		private DolphinTransition[] transitions;

		public DolphinTransition[] Transitions
		{
			get { return transitions; }
			set { transitions = value; }
		}

		void OnEnable()
		{
			EventSystem.Instance.AddListener<MenuSwitchEvent>(HandleMenuSwitch);
		}

		void OnDisable()
		{
			EventSystem.Instance.RemoveListener<MenuSwitchEvent>(HandleMenuSwitch);
		}

		/// <summary>
		/// Acts only when both the new and the previous menu exist, so the first menu shown fires
		/// nothing. SingleOrDefault throws if two entries share the same to name, and no match does
		/// nothing.
		/// </summary>
		void HandleMenuSwitch(MenuSwitchEvent e)
		{
			if (e.Menu && e.PreviousMenu)
			{
				var transition = Transitions.SingleOrDefault((t => t.to == e.Menu.name));
				if (transition != null)
				{
					if (dolphinAnimator)
					{
						dolphinAnimator.SetTrigger(transition.eventName);
					}

					if (cameraAnimator)
					{
						cameraAnimator.SetTrigger(transition.eventName);
					}
				}
			}
		}
	}
}
