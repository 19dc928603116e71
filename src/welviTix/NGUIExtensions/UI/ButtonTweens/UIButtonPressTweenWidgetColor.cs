/*
 * Tint tween that blends the colors of one widget, or of all its child widgets, toward a single
 * color. The tween animates the Blend property toward 1. Each Blend value lerps every recorded
 * widget from its start color toward the target color.
 */
using System.Collections.Generic;
using UnityEngine;
using elbeRo.UI.UGUI.ButtonTweens;

namespace welviTix.NGUIExtensions.UI.ButtonTweens 
{
	[AddComponentMenu("elbeRo/UI/ButtonTweens/ButtonTweens Widget Color")]
	public class UIButtonPressTweenWidgetColor : AbstractButtonTween
	{
		[SerializeField] private UIWidget target = null;
		[SerializeField] private Color color = Color.white;

		private Dictionary<UIWidget, Color> startColors;
		private float blend = 0;

		public float Blend 
		{
			get { return blend; }
			set 
			{
				blend = value;
				// Blend relies on Awake having filled startColors. At 0.5, a white widget blended
				// toward black becomes mid grey.
				foreach (var widget in startColors)
				{
					widget.Key.color = Color.Lerp(widget.Value, color, value);
				}
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			if (startColors == null)
			{
				startColors = new Dictionary<UIWidget, Color>();
				
				// Only active child widgets are collected when no target is set, because
				// GetComponentsInChildren is called without including inactive ones.
				if (target)
				{
					startColors[target] = target.color;
				}
				else
				{
					foreach (var widget in GetComponentsInChildren<UIWidget>())
					{
						startColors[widget] = widget.color;
					}
				}
			}
		}
		
		protected override AbstractTweenProperty CreateTweenProperty()
		{
			return new FloatTweenProperty("Blend", 1, false);
		}
		
		protected override object GetTweenTarget()
		{
			return this;
		}
	}
}
