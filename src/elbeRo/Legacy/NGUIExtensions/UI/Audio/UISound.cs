/*
 * Plays an AudioObject when an NGUI event matches the chosen trigger. isOver is shared: it tracks
 * the hover state for OnMouseOver and the pressed state for OnPress, so repeated identical events
 * do not play twice. Selection is routed through OnHover. The Custom trigger plays only when Play
 * is called from other code.
 */
using UnityEngine;
using elbeRo.Audio;
using elbeRo.General;

namespace elbeRo.Legacy.NGUIExtensions.UI.Audio
{
	/// <summary>
	/// Plays an sound on the selected event.
	/// </summary>
	public class UISound : CachedMonoBehaviour 
	{
		public enum Trigger
		{
			OnClick,		// Single left click
			OnMouseOver,	// Mouse hover
			OnMouseOut,		// Mouse left hover area
			OnPress,		// On pressed
			OnRelease,		// On release
			Custom			// Custom
		}
		
		[SerializeField] private AudioObject audioObject;
		[SerializeField] private Trigger trigger;

		private bool isOver = false;

		private void OnHover (bool isOver)
		{
			if (trigger == Trigger.OnMouseOver)
			{
				// Only the OnMouseOver trigger filters out repeated hover events. OnMouseOut plays
				// on every hover-false event.
				if (this.isOver == isOver)
					return;
				
				this.isOver = isOver;
			}
			
			if (enabled)
			{
				if (isOver && trigger == Trigger.OnMouseOver ||
				   !isOver && trigger == Trigger.OnMouseOut)
				{
					Play();
				}
			}
		}
		
		private void OnPress (bool isPressed)
		{
			if (trigger == Trigger.OnPress)
			{
				// This compares the press state against isOver, which for this trigger holds the
				// last press state rather than the hover state.
				if (isOver == isPressed)
					return;
				
				isOver = isPressed;
			}
			
			if (enabled)
			{
				if (isPressed && trigger == Trigger.OnPress ||
				   !isPressed && trigger == Trigger.OnRelease)
				{
					Play();
				}
			}
		}
		
		private void OnClick ()
		{
			if (enabled && trigger == Trigger.OnClick)
			{
				Play();
			}
		}
		
		private void OnSelect (bool isSelected)
		{
			if (enabled)
			{
				// Deselection always counts as hover-out. Selection counts as hover-in only under
				// the controller scheme.
				if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
					OnHover(isSelected);
			}
		}
		
		public void Play () 
		{
			if (audioObject)
			{ 
				AudioManager.Play (audioObject, null);
			}
		}
	}
}
