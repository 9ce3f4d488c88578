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


	/// <param name="axis">0 for x, 1 for y, 2 for z.</param>
	public Vector3AxisTweenProperty( string propertyName, int axis, float endValue, bool isRelative = false )
		: base( propertyName, typeof( Vector3 ), isRelative )
	{
		_axis = axis;
		_value = endValue;
	}


	public override void prepareForUse()
	{
		Vector3 current = (Vector3)getValue();
		_startValue = ( _axis == 0 ) ? current.x : ( _axis == 1 ) ? current.y : current.z;
		_endValue = _isRelative ? _startValue + _value : _value;
	}


	public override void tick( float totalElapsedTime )
	{
		Vector3 current = (Vector3)getValue();
		float axisValue = ease( totalElapsedTime, _startValue, _endValue );
		switch( _axis )
		{
		case 0: current.x = axisValue; break;
		case 1: current.y = axisValue; break;
		default: current.z = axisValue; break;
		}

		setValue( current );
	}


	public override bool Equals( object obj )
	{
		return base.Equals( obj ) && ( (Vector3AxisTweenProperty)obj )._axis == _axis;
	}


	public override int GetHashCode()
	{
		return base.GetHashCode() ^ _axis;
	}
}
