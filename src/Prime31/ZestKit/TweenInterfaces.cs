using UnityEngine;
using System.Collections;

namespace Prime31.ZestKit
{
	/// <summary>
	/// Because it inherits ITweenable, a control can also be ticked, paused and stopped directly.
	/// </summary>
	public interface ITweenControl : ITweenable
	{
		// accessors
		object context { get; }
		
		// ITweenControl
		void jumpToElapsedTime( float elapsedTime ); // jumps to that time (if in the time frame)

		/// <summary>
		/// The IEnumerator return lets a Unity coroutine yield on this call.
		/// </summary>
		IEnumerator waitForCompletion();

		// gets a reference to the object that the tween is operating on
		object getTargetObject();

	}


	/// <summary>
	/// Constrained to value types such as float or Vector3.
	/// </summary>
	public interface ITweenTarget<T> where T : struct
	{ 
		void setTweenedValue( T value );
		T getTweenedValue();
		
		// gets a reference to the object that the tween is operating on
		object getTargetObject();
	}
	
	
	public interface ITweenable
	{
		// tick should return if it is complete or not. True if it is complete, false otherwise
		bool tick();
		void recycleSelf();
		bool isRunning();
		void start();
		void pause();
		void resume();
		void stop( bool bringToCompletion = false );
	}
}
