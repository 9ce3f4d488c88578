// Stand-in for the GoKit tween library: FloatTweenProperty, tweens a float property or field (floatProp).
public class FloatTweenProperty : AbstractMemberTweenProperty
{
	private float _startValue;
	private float _endValue;


	public FloatTweenProperty( string propertyName, float endValue )
		: base( propertyName, typeof( float ), false )
	{
		_endValue = endValue;
	}


	public override void prepareForUse()
	{
		_startValue = (float)getValue();
	}


	public override void tick( float totalElapsedTime )
	{
		setValue( ease( totalElapsedTime, _startValue, _endValue ) );
	}
}
