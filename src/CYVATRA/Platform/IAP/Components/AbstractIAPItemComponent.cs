/*
 * Base for the parts of an IAP item. IAPItemSettings calls OnPurchased on each part after a
 * purchase or restore, and ANDs every part's CanPurchase with its own already-purchased check.
 */
using UnityEngine;
using CYVATRA.Game.Costumes;
using CYVATRA.World;
using CYVATRA.PowerUp;

namespace CYVATRA.Platform.IAP.Components
{
	public abstract class AbstractIAPItemComponent : ScriptableObject
	{
		#region inspector fields

		[SerializeField,HideInInspector]
		private IAPItemSettings item;

		#endregion

		#region public properties

		public IAPItemSettings Item	
		{ 
			get	{ return item; }
		}

		#endregion

		#region monobehaviour
		protected virtual void OnEnable()
		{
			hideFlags = HideFlags.HideInHierarchy;
		}

		#endregion

		public abstract void OnPurchased(bool restored);
		
		public virtual bool CanPurchase { get { return true; } }
	}
}
