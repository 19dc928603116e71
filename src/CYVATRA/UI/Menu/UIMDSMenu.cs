using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using elbeRo.UI.Transition;
using Debug = UnityEngine.Debug;

namespace CYVATRA.UI.Menu
{
	/// <summary>
	/// A menu containing all the classic CYVATRA scripts for convenience.
	/// </summary>
	public class UIMDSMenu : elbeRo.UI.Window.Menu
	{
		#region public members
		
		/// <summary>
		/// Gets or sets a value indicating whether the back navigation is enabled or not.
		/// Allows the semaphore mechanism.
		/// Normally you set it to false or true, which behind the scenes will update a semaphore.
		/// </summary>
		/// <value><c>true</c> if is navigation enabled; otherwise, <c>false</c>.</value>
		public static bool IsBackNavigationEnabled
		{
			get
			{
				// Back navigation is enabled only after every false assignment has been matched by
				// a true.
				return navigationBackSemaphore == 0;
			}
			set
			{
				if (value)
				{
					// Clamped at zero so surplus true assignments cannot cancel later false ones.
					// Example: false, false, true leaves 1, still disabled.
					navigationBackSemaphore = Mathf.Max(navigationBackSemaphore - 1, 0);
				}
				else
				{
					navigationBackSemaphore = navigationBackSemaphore + 1;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ignored by blocking list.
		/// This list contains transform objects whose components will remain functional
		/// when Block() and Deblock() are called.
		/// This can be used for example to avoid blocking the UI for specific widgets.
		/// </summary>
		/// <value>The ignored by blocking.</value>
		public List<Collider> IgnoredByBlocking
		{
			get
			{
				return ignoredByBlocking;
			}
			set
			{
				this.ignoredByBlocking = value;
			}
		}


		#endregion

		#region AbstractMenu methods

		public override AbstractTransition[] Transitions
		{
			get
			{
				// Transitions listed in ignoredTransitions are filtered out of what the base menu
				// plays.
				return base.Transitions.Where(t => !ignoredTransitions.Contains(t)).ToArray();
			}
		}

		public override void Activate(Action onComplete)
		{
			// Input is blocked for the whole tween-in and re-enabled only in the completion
			// callback, so clicks cannot land mid-transition.
			Block(IgnoredByBlocking);

			// Reset the saturation of the whole menu
			gameObject.SetSaturation(1f);

			base.Activate(() =>
			{
				Deblock(IgnoredByBlocking);

				// WATCHOUT GA Tracker is checking this broadcast message!
				UIRoot.Broadcast("OnMenuTweenInComplete", this);

				if (onComplete != null)
					onComplete();	
			});
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			// WATCHOUT GA Tracker is checking this broadcast message!
			UIRoot.Broadcast("OnActivatedMenu", this);
		}
		
		public override void Deactivate(Action onComplete = null)
		{
			
			UIRoot.Broadcast("OnMenuDeactivationStarted", this);

			Block(IgnoredByBlocking);

			base.Deactivate(() =>
			{
				Deblock(IgnoredByBlocking);
				
				if (onComplete != null)
					onComplete();
			});

			// Sent to every child after the tween-out has started; no receiver is required.
			BroadcastMessage("OnTweenOut", SendMessageOptions.DontRequireReceiver);
		}
		
		public override void ActivateImmediately()
		{
			// Reset the saturation of the whole menu
			gameObject.SetSaturation(1f);

			base.ActivateImmediately();

			// WATCHOUT GA Tracker is checking this broadcast message!
			UIRoot.Broadcast("OnMenuTweenInComplete", this);
			UIRoot.Broadcast("OnActivatedMenu", this);
		}
		
		public override void DeactivateImmediately()
		{
			UIRoot.Broadcast("OnDeactivatedMenu", this);
			base.DeactivateImmediately();
		}

		public override void Show(bool skipTransitions = false)
		{
			base.Show(skipTransitions);

			UIRoot.Broadcast("OnShowMenu", this);
		}

		public override void Hide()
		{
			UIRoot.Broadcast("OnHideMenu", this);
			base.Hide();
		}

		#endregion


		protected virtual void Update()
		{
			// Every enabled UIMDSMenu polls this. The checks below let only the current menu act,
			// and only when no dialog is open.
			if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			{
				//The back navigation is disabled for some reason.
				if (!UIMDSMenu.IsBackNavigationEnabled)
				{
					return;
				}
				
				//The menu is in a state difficult to describe that is in transition between a inactive state and active.
				if(MonoBehaviourSingleton<MenuManager>.Instance.IsPendingTransition)
				{
					return;
				}

				// Comparing with CurrentMenu stops several enabled menus from each navigating back
				// on one key press.
				if (!MonoBehaviourSingleton<MenuManager>.Instance.IsAnyDialogActive
				    && this == MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu)
				{
					elbeRo.UI.Window.Menu currentMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
					elbeRo.UI.Window.Menu previousMenu = MonoBehaviourSingleton<MenuManager>.Instance.GetPreviousMenu(currentMenu);

					HandleNavigateBack(previousMenu);
				}
			}
		}
		
		protected virtual void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{			
			MonoBehaviourSingleton<MenuManager>.Instance.NavigateBack();
		}

		// Block all colliders in this prefab, except for the ignoredColliders
		public void Block(List<Collider> ignoredColliders = null)
		{
			// Inactive children are included, so their colliders are already disabled if they
			// become active during the transition.
			var colliders = GetComponentsInChildren<Collider>(true);
			for (int i = 0, count = colliders.Length; i < count; i++)
			{
				var c = colliders[i];
				// A null list blocks every collider.
				if (ignoredColliders == null || !ignoredColliders.Contains(c))
					c.enabled = false;
			}
		}

		// Unblock all colliders in this prefab, except for the ignoredColliders
		public void Deblock(List<Collider> ignoredColliders = null)
		{
			// Re-enables every collider not in the list, including those that were already
			// disabled before Block.
			var colliders = GetComponentsInChildren<Collider>(true);
			for (int i = 0, count = colliders.Length; i < count; i++)
			{
				var c = colliders[i];
				if (ignoredColliders == null || !ignoredColliders.Contains(c))
					c.enabled = true;
			}
		}

		/// <summary>
		/// This is the ignored menu entities.
		/// In these collider entities the blocking will not be applied.
		/// </summary>
		[SerializeField]
		protected List<Collider> ignoredByBlocking = new List<Collider>();

		[SerializeField]
		protected List<AbstractTransition> ignoredTransitions = new List<AbstractTransition>();

		//Using semaphor b/c of unknown race conditions
		private static int navigationBackSemaphore;
	}
}
