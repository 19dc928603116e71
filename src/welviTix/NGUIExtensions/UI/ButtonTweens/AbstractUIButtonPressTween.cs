/*
 * Base for button tweens driven by NGUI events on this object's UIEventListener. In Awake, the
 * serialized trigger chooses which handlers to subscribe. Press, hover and drag-over start the
 * tween on their "on" event and play it back on the matching "off" event. A click only starts it.
 * When the object returns to the pool, the hover flag is reset and all handlers are detached.
 */
using System;
using UnityEngine;

namespace welviTix.NGUIExtensions.UI.ButtonTweens
{
	[AddComponentMenu("")]
	public abstract class AbstractUIButtonPressTween : AbstractUIButtonTweener
	{
		public enum Type
		{
			OnPress,
			OnHover,
			OnDragOver,
			OnClick,
		}
		
		[SerializeField] protected Type trigger = Type.OnPress;
		
		private bool wasHovered = false;
		
		protected override void Awake()
		{
			base.Awake();
			
			UIEventListener listener = UIEventListener.Get(this.gameObject);
			// Every handler is removed before subscribing, so that no handler is ever attached
			// twice to the shared listener.
			listener.onPress -= this.HandlePress;
			listener.onClick -= this.HandleClick;
			listener.onHover -= this.HandleHover;
			listener.onPress -= this.HandleHoverPress; // Funktion ist identisch mit Hover! Daher ist Hover auch Releasefaehig ohne das extra Funktion erstellt werden muss
			listener.onDragOut -= this.HandleDragOut;
			listener.onDragOver -= this.HandleDragOver;
			
			switch (this.trigger)
			{
			case Type.OnPress: listener.onPress += this.HandlePress; break;
				
			case Type.OnClick: listener.onClick += this.HandleClick; break;
				
			// Hover also listens to press, so releasing the button while it is no longer
			// highlighted still reverses the tween.
			case Type.OnHover:
				listener.onHover += this.HandleHover;
				listener.onPress += this.HandleHoverPress;
				break;
				
			case Type.OnDragOver:
				listener.onDragOver += this.HandleDragOver;
				listener.onDragOut += this.HandleDragOut;
				break;
			}
		}

		private void HandlePress(GameObject go, bool pressed) 
		{ 
			if (pressed) StartTween(); 
			else StopTween(); 
		}

		private void HandleHover(GameObject go, bool hover)
		{
			// Repeated hover events with the same state are ignored, so the tween is not restarted
			// while the pointer stays over the button.
			if (wasHovered != hover)
			{
				wasHovered = hover;
				
				if (hover) StartTween();
				else StopTween();
			}
		}
		
		private void HandleHoverPress(GameObject go, bool pressed)
		{
			// A release while the object is still highlighted leaves the tween running, so
			// hover-out can reverse it later.
			if (!pressed && !UICamera.IsHighlighted(go))
			{
				StopTween();
			}
		}		
		
		private void HandleClick(GameObject go)
		{
			StartTween();
		}
		
		private void HandleDragOver(GameObject go)
		{
			StartTween();
		}
		
		private void HandleDragOut(GameObject go)
		{
			StopTween();
		}

		protected override void OnReturnedToPool()
		{
			wasHovered = false;
			
			// Every handler is unsubscribed before the base reset, regardless of the trigger that
			// was chosen.
			UIEventListener listener = UIEventListener.Get(this.gameObject);
			listener.onPress -= this.HandlePress;
			listener.onClick -= this.HandleClick;
			listener.onHover -= this.HandleHover;
			listener.onPress -= this.HandleHoverPress;
			listener.onDragOut -= this.HandleDragOut;
			listener.onDragOver -= this.HandleDragOver;
			
			base.OnReturnedToPool();
		}
	}
}
