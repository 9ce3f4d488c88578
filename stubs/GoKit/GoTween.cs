// Stand-in for the GoKit tween library: GoTween, a tween of one target's properties.
using System;
using System.Collections.Generic;

/// <summary>
/// Eases its properties from their values at the first update to their end values over duration
/// seconds, then calls onComplete once.
/// </summary>
public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	public GoEaseType easeType { get; private set; }

	private List<AbstractTweenProperty> _tweenProperties;
	private bool _started;


	public GoTween( object target, float duration, GoTweenConfig config )
	{
		this.target = target;
		this.duration = duration;
		easeType = config.easeType;
		updateType = config.propertyUpdateType;
		_onComplete = config.onCompleteHandler;
		_tweenProperties = new List<AbstractTweenProperty>( config.tweenProperties );
		state = GoTweenState.Running;

		// Binding here makes a wrong property name fail at the Go.to call.
		foreach( AbstractTweenProperty property in _tweenProperties )
		{
			property.init( this );
		}
	}


	internal override void update( float deltaTime )
	{
		if( !_started )
		{
			_started = true;
			foreach( AbstractTweenProperty property in _tweenProperties )
			{
				property.prepareForUse();
			}
		}

		totalElapsedTime = Math.Min( totalElapsedTime + deltaTime, duration );

		foreach( AbstractTweenProperty property in _tweenProperties )
		{
			property.tick( totalElapsedTime );
		}

		if( totalElapsedTime >= duration )
		{
			state = GoTweenState.Complete;
			if( _onComplete != null )
			{
				_onComplete( this );
			}
		}
	}
}
