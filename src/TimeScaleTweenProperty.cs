using UnityEngine;

public class TimeScaleTweenProperty : AbstractTweenProperty
{
	protected float startValue;
	protected float endValue;


	public TimeScaleTweenProperty( float endValue, bool isRelative = false )
		: base( isRelative )
	{
		this.endValue = endValue;
	}


	/// <summary>
	/// gets the unique identifier for this TweenProperty
	/// </summary>
	/// <returns>The hash code.</returns>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}


	public override bool Equals( object obj )
	{
		if( base.Equals( obj ) )
		{
			return true;
		}

		// Any two TimeScaleTweenProperty instances compare equal, so two time-scale tweens count
		// as the same property.
		return obj.GetType() == typeof( TimeScaleTweenProperty );
	}


	/// <summary>
	/// Called just before the Tween is set to run. Allows you to do any pre-start processing.
	/// </summary>
	public override void prepareForUse()
	{
		// Read when the tween starts, so it eases from whatever timeScale is current at that
		// moment.
		startValue = Time.timeScale;
	}


	public override void tick( float totalElapsedTime )
	{
		// With a linear ease, going from 1 to 0.2 gives 0.6 at the halfway point. A relative end value
		// is the change itself.
		Time.timeScale = _easeFunction( totalElapsedTime, startValue, _isRelative ? endValue : endValue - startValue, _ownerTween.duration );
	}
}
