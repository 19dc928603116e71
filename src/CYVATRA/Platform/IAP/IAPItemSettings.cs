using System;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Database;
using CYVATRA.Platform.IAP.Components;
using UnityEngine;

namespace CYVATRA.Platform.IAP
{
	/// <summary>
	/// A store product: SKU, purchase flags and the reward components that run on purchase.
	/// </summary>
	public sealed class IAPItemSettings : IdAsset
	{
		#region inspector fields

		[SerializeField]
		private string sku;
        
		[SerializeField]
		private bool isConsumable;

        [SerializeField]
        private bool hasDiscount;

		/// <summary>
		/// originalPriceSku is shown only when hasDiscount is set.
		/// </summary>
		[SerializeField, HideIf("hasDiscount", false)]
		private string originalPriceSku;

		[VerifyNotNull]
		[SerializeField, HideInInspector]
		[VerifyContiguous]
		private List<AbstractIAPItemComponent> components;
		
		#endregion

		#region public properties

		public string Sku 
		{
			get { return sku; }
		}

		public bool IsConsumable 
		{
			get { return isConsumable; }
		}

		public string OriginalPriceSku 
		{
			get { return originalPriceSku; }
		}

		public bool HasDiscount 
		{
			get { return hasDiscount; }
		}

		public bool CanPurchase
		{
			get 
			{ 
				//check if it has been purchased and if all item specific validations allow purchase
				bool can = !IAPManager.Instance.HasPurchased(Sku);

				for (int i = 0; i < components.Count; i++) 
				{
					// &= still asks every component, even after one has refused.
					can &= components[i].CanPurchase;
				}

				return can;
			}
		}
		#endregion

		#region monobehaviour

		private void OnEnable()
		{
			// Ensures a list so the loops never see null. With no components, OnPurchased grants
			// nothing.
			if (components == null)
			{
				components = new List<AbstractIAPItemComponent>();
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Triggers if the object has been purchased
		/// </summary>
		public void OnPurchased(bool restored)
		{
			// Components run in list order. max is read once, so components added during the loop
			// are not visited.
			for (int i = 0, max = components.Count; i < max; i++)
			{
				AbstractIAPItemComponent current = components[i];
				current.OnPurchased(restored);
			}
		}

		/// <summary>
		/// Gets the component. If multiple found first instance will return
		/// </summary>
		/// <returns>The component.</returns>
		/// <param name="type">Type.</param>
		public AbstractIAPItemComponent GetComponent(Type type)
		{
			for (int i = 0, max = components.Count; i < max; i++)
			{
				AbstractIAPItemComponent current = components[i];
				// Destroyed or missing entries fail Unity's bool check and are skipped.
				// IsAssignableFrom also matches subclasses.
				if (current && type.IsAssignableFrom(current.GetType()))
				{
					return current;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the component. If multiple found first instance will return
		/// </summary>
		/// <returns>The component.</returns>
		public T GetComponent<T>() where T : AbstractIAPItemComponent
		{
			for (int i = 0, max = components.Count; i < max; i++)
			{
				AbstractIAPItemComponent current = components[i];
				if (current && typeof(T).IsAssignableFrom(current.GetType()))
				{
					return current as T;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets the components that fit the type.
		/// </summary>
		/// <returns>The component.</returns>
		/// <param name="type">Type to search for.</param>
		public List<AbstractIAPItemComponent> GetComponents(Type type)
		{
			List<AbstractIAPItemComponent> toReturn = new List<AbstractIAPItemComponent>();
			for (int i = 0, max = components.Count; i < max; i++)
			{
				AbstractIAPItemComponent current = components[i];
				if (current && type.IsAssignableFrom(current.GetType()))
				{
					toReturn.Add(current);
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Gets the components that fit the type
		/// </summary>
		/// <returns>The component.</returns>
		public List<AbstractIAPItemComponent> GetComponents()
		{
			// Returns the live list, not a copy, so changes made by the caller alter this item.
			return components;
		}

		/// <summary>
		/// Gets the component. If multiple found first instance will return
		/// </summary>
		/// <returns>The component.</returns>
		/// <param name="type">Type.</param>
		public List<T> GetComponents<T>() where T : AbstractIAPItemComponent
		{
			List<T> toReturn = new List<T>();
			for (int i = 0, max = components.Count; i < max; i++)
			{
				AbstractIAPItemComponent current = components[i];
				if (current && typeof(T).IsAssignableFrom(current.GetType()))
				{
					toReturn.Add(current as T);
				}
			}
			return toReturn;
		}
		#endregion
	}
}
