/*
 * Legacy base for NGUI UI scripts. It finds the nearest parent UIRoot and stores it in a static
 * property shared by every UIBase. It collects AbstractTransition children on first request and
 * calls the DoReset hook on each enable.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("")]
	[System.Obsolete("This will be removed sooner later, please don't use it anymore. Inherit from ITransitionContainer")]
	public class UIBase : General.CachedMonoBehaviour, IUIBase, General.IReset, elbeRo.UI.Transition.ITransitionContainer
	{
		private elbeRo.UI.Transition.AbstractTransition[] transitionsDoNotUseDirectly;
		private General.Coroutine tweenCoroutine;
		
		/// <summary>
		/// Static: set by the first instance that finds a UIRoot and reused by all others, even
		/// ones under a different root.
		/// </summary>
		public static UIRoot Root { get; private set; }
		
		/// <summary>
		/// Includes inactive children and is cached on first access, so transitions added later are
		/// not listed.
		/// </summary>
		public virtual elbeRo.UI.Transition.AbstractTransition[] Transitions { get { if (transitionsDoNotUseDirectly == null) transitionsDoNotUseDirectly = this.GetComponentsInChildren<elbeRo.UI.Transition.AbstractTransition>(true); return transitionsDoNotUseDirectly; } }
		
		protected override void Awake ()
		{
			base.Awake();
			if (!Root)
			{
				Root = gameObject.GetComponentInParent<UIRoot>();
			}
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			if (!Root)
			{
				Root = gameObject.GetComponentInParent<UIRoot>();
			}
			// Runs after the Root lookup, so DoReset overrides can use Root.
			this.DoReset();
		}
		
		protected virtual void OnDisable()
		{
		}
		
		#region IResetters
		public virtual void DoReset()
		{
		}
		#endregion
	}
}
