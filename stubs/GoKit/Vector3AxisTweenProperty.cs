// Stand-in for the GoKit tween library: Vector3AxisTweenProperty, tweens one axis of a Vector3 property or field (vector3XProp, vector3YProp).
using UnityEngine;

/// <summary>
/// Reads the whole vector each tick and writes back only its own axis, so tweens of the other
/// axes of the same member can run at the same time.
/// </summary>
public class Vector3AxisTweenProperty : AbstractMemberTweenProperty
{
	private int _axis;
	private float _value;
	private float _startValue;
	private float _endValue;


	/// <param name="axis">0 for x, 1 for y.</param>
	public Vector3AxisTweenProperty( string propertyName, int axis, float endValue, bool isRelative = false )
		: base( propertyName, typeof( Vector3 ), isRelative )
	{
		_axis = axis;
		_value = endValue;
	}


	public override void prepareForUse()
	{
		Vector3 current = (Vector3)getValue();
		_startValue = ( _axis == 0 ) ? current.x : current.y;
		_endValue = _isRelative ? _startValue + _value : _value;
	}


	public override void tick( float totalElapsedTime )
	{
		Vector3 current = (Vector3)getValue();
		float axisValue = ease( totalElapsedTime, _startValue, _endValue );
		if( _axis == 0 )
		{
			current.x = axisValue;
		}
		else
		{
			current.y = axisValue;
		}

		setValue( current );
	}
}
