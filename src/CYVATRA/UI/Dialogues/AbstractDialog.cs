using System;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	/// <summary>
	/// Abstract base class for our dialogues uses the AbstractModalDialog class 
	/// to handle the hide and show behaviour and add some special functionality 
	/// like escape key or close behaviour.
	/// </summary>
	public abstract class AbstractDialog<T> : AbstractModalDialog<T>
		where T : MonoBehaviour, IModalDialog, ISingleton
	{
		/// <summary>
		/// The background game object, if it has a widget attached the widget will fade in and out. 
		/// If it has a box collider attached the dialog will close when it has ben touched.
		/// </summary>
		[SerializeField, 
		 Tooltip("The background, if a widget component is attached it will fade in and out\nif a box collider is attached it will close the dialog when being  clicked")]
		private GameObject blocker;

		/// <summary>
		/// The close button of the dialog.
		/// </summary>
		[SerializeField]
		protected GameObject closeButton;


		protected override void OnAwake()
		{
			base.OnAwake();

			// Dialogs start hidden until ShowInternal runs.
			NGUITools.SetActive(cachedGameObject, false);

			if (closeButton)
			{
				UIEventListener.Get(closeButton).onClick += HandleCloseButtonClickedEvent;
			}

			if (blocker)
			{
				UIEventListener.Get(blocker).onClick += HandleBlockerClickedEvent;
			}
		}


		protected override void Update()
		{
			// Either the Escape key or the "Cancel" input button triggers this, but only for
			// dialogs with UseBackButton set.
			if (Input.GetKeyUp(KeyCode.Escape)  ||  Input.GetButtonUp("Cancel"))
			{
				if (UseBackButton)
				{
					this.HandleEscapeEvent();
				}
			}
		}


		protected override bool ShowInternal(Action onHide = null, Action onCompleted = null)
		{
			// we need to make sure that there is no input during the transition because input
			// would otherwise change the current transition and break it
			SetInteractable(false);

			// Input is restored only once the show transition completes. The caller's callback
			// runs after that.
			bool res = base.ShowInternal(onHide, () =>
			{
				SetInteractable(true);
				if (onCompleted != null)
					onCompleted();
			});

			// Builds NGUI draw calls now instead of waiting for the next update.
			NGUITools.ImmediatelyCreateDrawCalls(cachedGameObject);

			return res;
		}


		/// <summary>
		/// The blocker's collider is never toggled, so it keeps catching touches during
		/// transitions. HandleBlockerClickedEvent checks IsHiding instead.
		/// </summary>
		public override void SetInteractable(bool interactable)
		{
			var colliders = GetComponentsInChildren<Collider>(true);
			foreach (var collider in colliders)
			{
				if (collider.gameObject != blocker)
					collider.enabled = interactable;
			}
		}


		public override bool Hide(Action onComplete = null)
		{
			// Input is disabled before hiding, so no button can fire during the hide transition.
			SetInteractable(false);
			return base.Hide(onComplete);
		}


		protected virtual void HandleBlockerClickedEvent(GameObject go)
		{
			if (!IsHiding)
			{
				PerformDefaultAction();
			}
		}


		protected virtual void HandleCloseButtonClickedEvent(GameObject go)
		{
			PerformDefaultAction();
		}


		/// <summary>
		/// Back and escape act as a close-button click, running every handler on that button.
		/// Without a close button they do nothing.
		/// </summary>
		protected virtual void HandleEscapeEvent()
		{
			if (closeButton)
			{
				closeButton.SendMessage("OnClick");
			}
		}
	}
}
