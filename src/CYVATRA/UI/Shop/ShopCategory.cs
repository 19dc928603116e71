/*
 * Pairs a category button with its content container and shows or hides the container. It either
 * tweens through the transitions under the container or jumps straight to the end state. The grid
 * and transition lookups are cached after the first read that finds them.
 */
using System;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.UI.Transition;
using CYVATRA.Legacy;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	[Serializable]
	public class ShopCategory : ITransitionContainer
	{
		[VerifyNotNull, SerializeField]
		private UIShopCategoryButton button;

		[VerifyNotNull, SerializeField]
		private GameObject container;

		[SerializeField]
		private ShopCategoryType category;

		private AbstractTransition[] cachedTransitions;

		private UIGridExtended categoryGrid;

		public UIShopCategoryButton Button
		{
			get { return button; }
		}

		public UIGridExtended CategoryGrid
		{
			get
			{
				// Without includeInactive, this lookup misses the children of an inactive
				// container. A null result is not cached, so the lookup runs again on the next
				// read.
				if (categoryGrid == null)
				{
					categoryGrid = container.GetComponentInChildren<UIGridExtended>();
				}

				return categoryGrid;
			}
		}

		public ShopCategoryType Category
		{
			get { return category; }
		}

		public AbstractTransition[] Transitions
		{
			get
			{
				if (cachedTransitions == null)
				{
					// Inactive children are included, and the array stays fixed after the first
					// read.
					cachedTransitions = container.GetComponentsInChildren<AbstractTransition>(true);
				}

				return cachedTransitions;
			}
		}

		public void Activate(Action completed = null, bool immediately = false)
		{
			container.SetActive(true);

			if (immediately)
			{
				this.GoTo(1f);
				if (completed != null) completed();
			}
			else
			{
				this.TweenIn(completed);
			}

			button.UpdateData(true);
		}

		public void Deactivate(Action completed = null, bool immediately = false)
		{
			button.UpdateData(false);

			if (immediately)
			{
				container.SetActive(false);
				if (completed != null) completed();
			}
			else
			{
				// Deactivation waits for the tween-out so the animation stays visible, and the
				// callback runs only after that.
				this.TweenOut(() =>
				{
					container.SetActive(false);
					if (completed != null) completed();
				});
			}
		}
	}
}
