/*
 * Base for button tweens built on GoKit. Subclasses supply the tween target and the tween
 * property. The CurrentTween getter lazily creates one paused, reusable tween per component and
 * registers it with Go. StartTween plays the tween forward with easeIn, and StopTween plays it
 * backwards with easeOut. Disabling the component, or returning it to the pool, rewinds the tween
 * to time zero and pauses it.
 */
using UnityEngine;
using elbeRo.General;

namespace welviTix.NGUIExtensions.UI.ButtonTweens
{
	[AddComponentMenu("")]
	public abstract class AbstractUIButtonTweener : CachedMonoBehaviour 
	{
		[SerializeField] protected float delay;
		[SerializeField] protected GoEaseType easeIn;
		[SerializeField] protected GoEaseType easeOut;
		[SerializeField] protected float time = 1f;
		[SerializeField] protected GoUpdateType updateMethod = GoUpdateType.TimeScaleIndependentUpdate;

		/// <summary>
		/// This field is read only through CurrentTween, which creates the tween on first access.
		/// </summary>
		protected GoTween currentTweenDoNotUseDirectly;
		/// <summary>
		/// This is set only when CurrentTween first builds the tween, so code must access
		/// CurrentTween before using it.
		/// </summary>
		private AbstractTweenProperty tweenProperty;


		protected abstract AbstractTweenProperty CreateTweenProperty();

		protected abstract object GetTweenTarget();


		protected GoTween CurrentTween
		{
			get 
			{
				if (currentTweenDoNotUseDirectly == null)
				{
					currentTweenDoNotUseDirectly = new GoTween(GetTweenTarget(), time, 
						new GoTweenConfig().setDelay(delay).setUpdateType(updateMethod));
					
					tweenProperty = CreateTweenProperty();
					currentTweenDoNotUseDirectly.addTweenProperty(tweenProperty);
					
					currentTweenDoNotUseDirectly.pause();
					// The tween is kept after it completes, so it can be played forward and
					// backwards repeatedly.
					currentTweenDoNotUseDirectly.autoRemoveOnComplete = false;
					
					Go.addTween(currentTweenDoNotUseDirectly);
				}
				
				return currentTweenDoNotUseDirectly;
			}
		}
		
		protected virtual void OnDisable()
		{
			// During shutdown nothing is done. Otherwise, accessing CurrentTween would create and
			// register a tween if none exists yet.
			if (!IsApplicationShuttingDown)
			{
				CurrentTween.restart(true);
				CurrentTween.pause();
				CurrentTween.goTo(0f, true);
			}
		}
		
		protected virtual void StartTween()
		{
			// The first access to CurrentTween here also creates tweenProperty, which the next
			// lines depend on.
			float elapsedTimeFromCurrentTween = CurrentTween.totalElapsedTime;
			CurrentTween.goTo(0f, true);
			
			// The property is prepared while the tween sits at time zero. The elapsed time is then
			// restored, so a tween that was interrupted continues from where it was.
			tweenProperty.prepareForUse();
			
			//@Note: This ensures that the tween doesn't start from the beginning. (e.g. could cause visual displeasure)
			CurrentTween.goTo(elapsedTimeFromCurrentTween);
			CurrentTween.easeType = easeIn;
			CurrentTween.playForward();
		}

		protected virtual void StopTween()
		{
			float elapsedTimeFromCurrentTween = CurrentTween.totalElapsedTime;

			CurrentTween.easeType = easeOut;
				
			// Playing backwards from the current position returns the target to its start, with no
			// jump.
			CurrentTween.playBackwards();
		}

		/// <summary>
		/// Resets the tween to its start.
		/// </summary>
		protected virtual void OnReturnedToPool()
		{
			CurrentTween.restart(true);
			CurrentTween.pause();
			CurrentTween.goTo(0f, true);
		}
	}
}
