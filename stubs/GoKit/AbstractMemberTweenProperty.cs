// Stand-in for the GoKit tween library: the base of tween properties that drive a named property or field by reflection.
using System;
using System.Reflection;

/// <summary>
/// Finds a readable and writable instance property, or a field, of the given name and value type
/// on the tween's target (public or not, declared on the target's type or a base type).
/// </summary>
public abstract class AbstractMemberTweenProperty : AbstractTweenProperty, IGenericProperty
{
	private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	private string _propertyName;
	private Type _valueType;
	private object _target;
	private PropertyInfo _propertyInfo;
	private FieldInfo _fieldInfo;


	protected AbstractMemberTweenProperty( string propertyName, Type valueType, bool isRelative )
		: base( isRelative )
	{
		_propertyName = propertyName;
		_valueType = valueType;
	}


	public string propertyName
	{
		get { return _propertyName; }
	}


	internal override void init( GoTween owner )
	{
		base.init( owner );
		_target = owner.target;

		for( Type type = _target.GetType(); type != null; type = type.BaseType )
		{
			PropertyInfo propertyInfo = type.GetProperty( _propertyName, MEMBER_FLAGS );
			if( propertyInfo != null && propertyInfo.PropertyType == _valueType && propertyInfo.CanRead && propertyInfo.CanWrite )
			{
				_propertyInfo = propertyInfo;
				return;
			}

			FieldInfo fieldInfo = type.GetField( _propertyName, MEMBER_FLAGS );
			if( fieldInfo != null && fieldInfo.FieldType == _valueType )
			{
				_fieldInfo = fieldInfo;
				return;
			}
		}

		throw new ArgumentException( "GoKit: " + _target.GetType().Name + " has no " + _valueType.Name + " property or field named '" + _propertyName + "'" );
	}


	protected object getValue()
	{
		return ( _propertyInfo != null ) ? _propertyInfo.GetValue( _target, null ) : _fieldInfo.GetValue( _target );
	}


	protected void setValue( object value )
	{
		if( _propertyInfo != null )
		{
			_propertyInfo.SetValue( _target, value, null );
		}
		else
		{
			_fieldInfo.SetValue( _target, value );
		}
	}


	/// <summary>
	/// The eased value between start and end at the elapsed time; exactly end once the time is up.
	/// </summary>
	protected float ease( float totalElapsedTime, float start, float end )
	{
		if( totalElapsedTime >= _ownerTween.duration )
		{
			return end;
		}

		return _easeFunction( totalElapsedTime, start, end - start, _ownerTween.duration );
	}
}
