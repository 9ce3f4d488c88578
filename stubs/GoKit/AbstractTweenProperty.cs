// Stand-in for the GoKit tween library: AbstractTweenProperty, the base of one eased value of a tween.
using System;

/// <summary>
/// One value a tween drives. The owning tween binds it (init), calls prepareForUse on its first
/// update to read start values, then tick with the elapsed time every update.
/// </summary>
public abstract class AbstractTweenProperty
{
	protected bool _isRelative;
	protected GoTween _ownerTween;
	protected Func<float, float, float, float, float> _easeFunction;


	public AbstractTweenProperty( bool isRelative = false )
	{
		_isRelative = isRelative;
	}


	/// <summary>
	/// Binds the property to its tween; called when the tween is made.
	/// </summary>
	internal virtual void init( GoTween owner )
	{
		_ownerTween = owner;
		_easeFunction = GoEasing.forType( owner.easeType );
	}


	public virtual void prepareForUse()
	{
	}


	public abstract void tick( float totalElapsedTime );


	/// <summary>
	/// Properties of the same type that drive the same named member are equal.
	/// </summary>
	public override bool Equals( object obj )
	{
		if( ReferenceEquals( this, obj ) )
		{
			return true;
		}

		if( obj == null || obj.GetType() != GetType() )
		{
			return false;
		}

		IGenericProperty mine = this as IGenericProperty;
		IGenericProperty other = obj as IGenericProperty;
		return mine != null && other != null && mine.propertyName == other.propertyName;
	}


	public override int GetHashCode()
	{
		IGenericProperty generic = this as IGenericProperty;
		int nameHash = ( generic != null && generic.propertyName != null ) ? generic.propertyName.GetHashCode() : 0;
		return GetType().GetHashCode() ^ nameHash;
	}
}
