// Stand-in for the GoKit tween library: ColorTweenProperty, tweens a Color property or field (colorProp).
using UnityEngine;

public class ColorTweenProperty : AbstractMemberTweenProperty
{
	private Color _startValue;
	private Color _endValue;


	public ColorTweenProperty( string propertyName, Color endValue )
		: base( propertyName, typeof( Color ), false )
	{
		_endValue = endValue;
	}


	public override void prepareForUse()
	{
		_startValue = (Color)getValue();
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
