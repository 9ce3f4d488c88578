// Stand-in for the GoKit tween library: ColorTweenProperty, tweens a Color property or field (colorProp).
using UnityEngine;

public class ColorTweenProperty : AbstractMemberTweenProperty
{
	private Color _value;
	private Color _startValue;
	private Color _endValue;


	public ColorTweenProperty( string propertyName, Color endValue, bool isRelative = false )
		: base( propertyName, typeof( Color ), isRelative )
	{
		_value = endValue;
	}


	public override void prepareForUse()
	{
		_startValue = (Color)getValue();
		_endValue = _isRelative ? new Color( _startValue.r + _value.r, _startValue.g + _value.g, _startValue.b + _value.b, _startValue.a + _value.a ) : _value;
	}


	public override void tick( float totalElapsedTime )
	{
		setValue( new Color(
			ease( totalElapsedTime, _startValue.r, _endValue.r ),
			ease( totalElapsedTime, _startValue.g, _endValue.g ),
			ease( totalElapsedTime, _startValue.b, _endValue.b ),
			ease( totalElapsedTime, _startValue.a, _endValue.a ) ) );
	}
}
