/*
 * Shows an animated pointing finger that fades in, can follow a target object each frame, and
 * fades out before deactivating. Show mirrors the finger by negating its scale for the chosen
 * orientation and starts the alpha tween; the GameObject overload also stores the target and
 * offset that Update reads. Every Show and Hide first calls CancelAll, so an earlier tween or
 * delayed hide cannot act on the new state.
 */
using System.Collections;
using UnityEngine;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.UI.Transition;

namespace CYVATRA.LevelEditor.UI {
	
	/// <summary>
	/// Tutorial finger.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Tutorial Finger")]
	public sealed class TutorialFinger : CachedMonoBehaviour, IUIBase, IReset, ITransitionContainer {
		public AbstractTransition[] Transitions 
		{ 
			get 
			{ 
				return GetComponentsInChildren<AbstractTransition>(true);
			}
		}
		
		public enum Orientation
		{
			BottomRight,
			BottomLeft,
			TopRight,
			TopLeft
		}
		
		public enum Offset
		{
			None,
			Right,
			Left,
			Top,
			Bottom
		}
		
		[SerializeField]
		UIAnimatedSprite pushingAnimation = null;
		
		GoTween pushingTweenAlpha = null;
		elbeRo.General.Coroutine waitAndHideCoroutine = null;
		
		[SerializeField]
		float scale = 1f;
		
		GameObject target = null;
		UIWidget targetWidget = null;
		Offset targetWidgetOffset = Offset.None;
		
		#region Show and Hide methods
		public void Show(Orientation orientation, bool showMask = false) 
		{
			CancelAll();
			
			NGUITools.SetActive(gameObject, true);
			
			// Negative x mirrors the finger horizontally and negative y vertically; BottomRight is
			// the unmirrored pose. With scale 2, TopLeft gives (-2, -2, 2).
			switch(orientation)
			{
				case Orientation.BottomLeft:
					cachedTransform.localScale = new Vector3(-scale, scale, scale);
					break;
				case Orientation.BottomRight:
					cachedTransform.localScale = new Vector3(scale, scale, scale);
					break;
				case Orientation.TopLeft:
					cachedTransform.localScale = new Vector3(-scale, -scale, scale);
					break;
				case Orientation.TopRight:
					cachedTransform.localScale = new Vector3(scale, -scale, scale);
					break;
			}
			
			cachedTransform.localPosition = Vector3.zero;
			
			// Clearing the target stops Update from following an object from an earlier Show.
			targetWidget = null;
			targetWidgetOffset = Offset.None;
			target = null;

			if(pushingAnimation)
			{
				NGUITools.SetActive(pushingAnimation.gameObject, true);
				pushingTweenAlpha = TweenWidgetAlpha(pushingAnimation, 0f, 1f, 0.5f);
			}
		}
		
		public void Show(GameObject go, Offset offset, Orientation orientation) 
		{
			// A null or destroyed object makes the call do nothing, leaving running tweens, a
			// pending hide and the old target untouched.
			if(go)
			{
				CancelAll();
				
				NGUITools.SetActive(gameObject, true);
				
				switch(orientation)
				{
					case Orientation.BottomLeft:
						cachedTransform.localScale = new Vector3(-scale, scale, scale);
						break;
					case Orientation.BottomRight:
						cachedTransform.localScale = new Vector3(scale, scale, scale);
						break;
					case Orientation.TopLeft:
						cachedTransform.localScale = new Vector3(-scale, -scale, scale);
						break;
					case Orientation.TopRight:
						cachedTransform.localScale = new Vector3(scale, -scale, scale);
						break;
				}
				
				cachedTransform.localPosition = Vector3.zero;

				// The first UIWidget on the target or its children supplies the offset size;
				// without one, Update follows the target with no offset.
				targetWidget = go.GetComponentInChildren<UIWidget>();
				targetWidgetOffset = offset;
				
				if(pushingAnimation)
				{
					NGUITools.SetActive(pushingAnimation.gameObject, true);
					pushingTweenAlpha = TweenWidgetAlpha(pushingAnimation, 0f, 1f, 0.5f);
				}
				
				target = go;
			}
		}
		
		public void Hide(bool immediately = false) 
		{
			CancelAll();
			
			// Deactivates directly when asked to or when the finger is already inactive in the
			// hierarchy; only the faded path clears the target fields.
			if(!immediately && gameObject.activeInHierarchy) 
			{
				waitAndHideCoroutine = elbeRo.General.Coroutine.Create(WaitAndHide(), true);
			} 
			else 
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
		
		public void DoReset()
		{
		}
		
		IEnumerator WaitAndHide()
		{
			if(pushingAnimation)
			{
				// Fades from the current alpha, so a finger caught mid fade-in does not jump to
				// full before fading out.
				pushingTweenAlpha = TweenWidgetAlpha(pushingAnimation, pushingAnimation.alpha, 0f, 0.5f);
			}
			yield return new WaitForSeconds(0.5f);
				
			NGUITools.SetActive(gameObject, false);
			
			target = null;
			targetWidget = null;
			targetWidgetOffset = Offset.None;
		}
		#endregion
		
		#region Tween methods
		GoTween TweenWidgetAlpha(UIWidget widget, float from, float to, float time, System.Action onComplete = null)
		{
			widget.alpha = from;
			
			return Go.to(widget, time, new GoTweenConfig().floatProp("alpha", to, false)
														.onComplete(delegate (AbstractGoTween goTween)
																	{
																		if(onComplete != null)
																		{
																			onComplete();
																		}
																	}));
		}
		#endregion
		
		#region Util methods
		void CancelAll()
		{
			if(pushingTweenAlpha != null) 
			{
				pushingTweenAlpha.destroy();
			}
			
			if (waitAndHideCoroutine != null) {
				// Killing the delayed hide keeps an earlier Hide from deactivating a finger shown
				// again within its half second.
				waitAndHideCoroutine.KillCoroutine();
				waitAndHideCoroutine = null;
			}
		}
		#endregion
		
		void Update()
		{
			if(target)
			{
				// Position is rebuilt from the target each frame before the offset is added, so
				// the offset never accumulates; the finger keeps its own z.
				Vector3 tmpPos = cachedTransform.position;
				tmpPos.x = target.transform.position.x;
				tmpPos.y = target.transform.position.y;
				cachedTransform.position = tmpPos;
				
				Vector3 pixelOffset = new Vector3(0, 0, 0);
				
				if(targetWidget)
				{
					switch(targetWidgetOffset)
					{
						case Offset.Right:
							// Half the widget's scale is the shift, so Right with a widget x scale
							// of 200 adds 100 to local x. Top subtracts half the y scale and
							// Bottom adds it.
							pixelOffset.x = targetWidget.transform.localScale.x * 0.5f;
							break;
						case Offset.Left:
							pixelOffset.x = -targetWidget.transform.localScale.x * 0.5f;
							break;
						case Offset.Top:
							pixelOffset.y = -targetWidget.transform.localScale.y * 0.5f;
							break;
						case Offset.Bottom:
							pixelOffset.y = targetWidget.transform.localScale.y * 0.5f;
							break;
					}
				}
				
				cachedTransform.localPosition += pixelOffset;
			}
		}
	}
}
