// Stand-in for the GoKit tween library: FloatTweenProperty, tweens a float property or field (floatProp).
public class FloatTweenProperty : AbstractMemberTweenProperty
{
	private float _value;
	private float _startValue;
	private float _endValue;


	public FloatTweenProperty( string propertyName, float endValue, bool isRelative = false )
		: base( propertyName, typeof( float ), isRelative )
	{
		_value = endValue;
	}


	public override void prepareForUse()
	{
		_startValue = (float)getValue();
		_endValue = _isRelative ? _startValue + _value : _value;
	}


	public override void tick( float totalElapsedTime )
	{
		setValue( ease( totalElapsedTime, _startValue, _endValue ) );
	}
}
