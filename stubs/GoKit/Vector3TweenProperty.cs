// Stand-in for the GoKit tween library: Vector3TweenProperty, tweens a Vector3 property or field (vector3Prop).
using UnityEngine;

public class Vector3TweenProperty : AbstractMemberTweenProperty
{
	private Vector3 _startValue;
	private Vector3 _endValue;


	public Vector3TweenProperty( string propertyName, Vector3 endValue )
		: base( propertyName, typeof( Vector3 ), false )
	{
		_endValue = endValue;
	}


	public override void prepareForUse()
	{
		_startValue = (Vector3)getValue();
	}


	public override void tick( float totalElapsedTime )
	{
		// Each axis is eased on its own, so elastic eases can overshoot.
		setValue( new Vector3(
			ease( totalElapsedTime, _startValue.x, _endValue.x ),
			ease( totalElapsedTime, _startValue.y, _endValue.y ),
			ease( totalElapsedTime, _startValue.z, _endValue.z ) ) );
	}
}
