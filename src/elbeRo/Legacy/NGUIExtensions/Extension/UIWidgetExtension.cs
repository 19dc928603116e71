/*
 * Anchors NGUI widgets to points on other widgets and switches their collider. The anchorPoint
 * picks a relative position on the target along each axis: 0, 0.5 or 1. The widget's own pivot
 * decides which edges follow that point. A side pivot anchors one edge and clears the target of
 * the opposite edge. A centered pivot anchors both edges to the same point. Every anchored edge
 * gets an absolute offset of 0.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
	/// <summary>
	/// Anchors a Widget.
	/// </summary>
	public static class UIWidgetExtension 
	{
		/// <summary>
		/// Sets the pivot (which is a shortcut for UIWidget.pivot).
		/// Anchors the Widget to anchorPoint of its Target.
		/// </summary>
		public static void AnchorToWidget(this UIWidget widget,
			UIWidget.Pivot pivot,
			UIWidget target,
			UIWidget.Pivot anchorPoint	)
		{
			widget.pivot = pivot;
			// The pivot is set first because the overload reads widget.pivot to choose which edges
			// to anchor.
			AnchorToWidget(widget, target, anchorPoint);
		}

		/// <summary>
		/// Anchors the Widget to anchorPoint of its Target.
		/// </summary>
		public static void AnchorToWidget(this UIWidget widget,
			UIWidget target,
			UIWidget.Pivot anchorPoint	)
		{
			float leftAnchorPoint = 0f;

			// Horizontally, left anchor points map to 0, right ones to 1 and the middle column to
			// 0.5. For example, BottomRight gives 1 here and 0 vertically.
			if ( IsLeft( anchorPoint ) )
			{
				leftAnchorPoint = 0f;
			}
			else if ( IsRight( anchorPoint ) )
			{
				leftAnchorPoint = 1f;
			}
			else
			{
				leftAnchorPoint = 0.5f;
			}
			
			if ( IsLeft( widget.pivot ) )
			{
				widget.leftAnchor.target = target.cachedTransform;
				widget.leftAnchor.relative = leftAnchorPoint;
				widget.leftAnchor.absolute = 0;
				
				// Clearing the opposite edge leaves the right edge free, so the widget keeps its
				// width and only its left side follows the target.
				widget.rightAnchor.target = null;
			}
			else if ( IsRight( widget.pivot ) )
			{
				widget.rightAnchor.target = target.cachedTransform;
				widget.rightAnchor.relative = leftAnchorPoint;
				widget.rightAnchor.absolute = 0;
				
				widget.leftAnchor.target = null;
			}
			else
			{
				widget.leftAnchor.target = target.cachedTransform;
				widget.leftAnchor.relative = leftAnchorPoint;
				widget.leftAnchor.absolute = 0;
				
				widget.rightAnchor.target = target.cachedTransform;
				widget.rightAnchor.relative = leftAnchorPoint;
				widget.rightAnchor.absolute = 0;
			}

			float topAnchorPoint = 0f;

			// Vertically the mapping is reversed compared with the pivot names: top anchor points
			// map to 1 and bottom ones to 0, because relative values are measured from the
			// target's bottom.
			if ( IsTop( anchorPoint ) )
			{
				topAnchorPoint = 1f;
			}
			else if ( IsBottom( anchorPoint ) )
			{
				topAnchorPoint = 0f;
			}
			else
			{
				topAnchorPoint = 0.5f;
			}

			if ( IsTop( widget.pivot ) )
			{
				widget.topAnchor.target = target.cachedTransform;
				widget.topAnchor.relative = topAnchorPoint;
				widget.topAnchor.absolute = 0;
				
				widget.bottomAnchor.target = null;
			}
			else if ( IsBottom( widget.pivot ) )
			{
				widget.bottomAnchor.target = target.cachedTransform;
				widget.bottomAnchor.relative = topAnchorPoint;
				widget.bottomAnchor.absolute = 0;
				
				widget.topAnchor.target = null;
			}
			else
			{
				widget.topAnchor.target = target.cachedTransform;
				widget.topAnchor.relative = topAnchorPoint;
				widget.topAnchor.absolute = 0;
				
				widget.bottomAnchor.target = target.cachedTransform;
				widget.bottomAnchor.relative = topAnchorPoint;
				widget.bottomAnchor.absolute = 0;
			}
		}

		/// <summary>
		/// Each helper matches one column or row of the nine pivots. Center, Top and Bottom match
		/// neither IsLeft nor IsRight, and Left, Center and Right match neither IsTop nor IsBottom.
		/// </summary>
		private static bool IsLeft( UIWidget.Pivot p )
		{
			return	p == UIWidget.Pivot.TopLeft
				||	p == UIWidget.Pivot.Left
				||	p == UIWidget.Pivot.BottomLeft;
		}

		private static bool IsRight( UIWidget.Pivot p )
		{
			return	p == UIWidget.Pivot.TopRight
				||	p == UIWidget.Pivot.Right
				||	p == UIWidget.Pivot.BottomRight;
		}

		private static bool IsTop( UIWidget.Pivot p )
		{
			return	p == UIWidget.Pivot.Top
				||	p == UIWidget.Pivot.TopLeft
				||	p == UIWidget.Pivot.TopRight;
		}

		private static bool IsBottom( UIWidget.Pivot p )
		{
			return	p == UIWidget.Pivot.Bottom
				||	p == UIWidget.Pivot.BottomLeft
				||	p == UIWidget.Pivot.BottomRight;
		}

			/// <summary>
		/// Set Interaction of this Widget.
		/// </summary>
		public static void SetInteractable(this UIWidget widget, bool enable)
		{
			// A widget without a Collider is left unchanged.
			Collider c = widget.GetComponent<Collider>();
			if (c)
			{
				c.enabled = enable;
			}
		}
	}
}
