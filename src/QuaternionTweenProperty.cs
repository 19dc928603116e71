/*
 * Animates a Quaternion property of a tween target by spherical interpolation. validateTarget must
 * run first because it resolves the setter that tick writes through. prepareForUse then fixes the
 * endpoints: normally the start is the property's current value. For a from-tween the roles swap,
 * so the configured value becomes the start.
 */
using System;
using UnityEngine;


public class QuaternionTweenProperty : AbstractTweenProperty, IGenericProperty
{
	System.Action<Quaternion> _setter;

	/// <summary>
	/// Kept apart from _endValue because prepareForUse overwrites _endValue for a from-tween, and
	/// each preparation restarts from this value.
	/// </summary>
	protected Quaternion _originalEndValue;
	protected Quaternion _startValue;
	protected Quaternion _endValue;


	#region ITweenProperty

	public string propertyName { get; private set; }


	public override bool validateTarget( object target )
	{
		_setter = GoTweenUtils.setterForProperty<Action<Quaternion>>( target, propertyName );

		return _setter != null;
	}


	public override void prepareForUse()
	{
		var getter = GoTweenUtils.getterForProperty<System.Func<Quaternion>>( _ownerTween.target, propertyName );

		_endValue = _originalEndValue;
		if( _ownerTween.isFrom )
		{
			_startValue = _endValue;
			_endValue = getter();
		}
		else
		{
			_startValue = getter();
		}
	}


	public override void tick( float totalElapsedTime )
	{
		var easedValue = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		// Unity's Slerp clamps the eased value to 0..1, so eases that overshoot hold at the end
		// rotations.
		var slerpedVector = Quaternion.Slerp( _startValue, _endValue, easedValue );

		_setter( slerpedVector );
	}
	#endregion


	public QuaternionTweenProperty( string propertyName, Quaternion endValue, bool isRelative = false )
		: base( isRelative )
	{
		this.propertyName = propertyName;
		_originalEndValue = endValue;
	}
}
