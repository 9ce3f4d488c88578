// Stand-in for the GoKit tween library: GoTweenConfig, the fluent description of a tween.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the properties, ease, update type and completion handler of a tween. A relative
/// vector3YProp ends at its start value plus the given value.
/// </summary>
public class GoTweenConfig
{
	public List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	public GoEaseType easeType = GoEaseType.Linear;
	public GoUpdateType propertyUpdateType = GoUpdateType.Update;
	public Action<AbstractGoTween> onCompleteHandler;


	public GoTweenConfig floatProp( string propertyName, float endValue )
	{
		return addTweenProperty( new FloatTweenProperty( propertyName, endValue ) );
	}


	public GoTweenConfig vector3Prop( string propertyName, Vector3 endValue )
	{
		return addTweenProperty( new Vector3TweenProperty( propertyName, endValue ) );
	}


	public GoTweenConfig vector3XProp( string propertyName, float endValue )
	{
		return addTweenProperty( new Vector3AxisTweenProperty( propertyName, 0, endValue ) );
	}


	public GoTweenConfig vector3YProp( string propertyName, float endValue, bool isRelative = false )
	{
		return addTweenProperty( new Vector3AxisTweenProperty( propertyName, 1, endValue, isRelative ) );
	}


	public GoTweenConfig colorProp( string propertyName, Color endValue )
	{
		return addTweenProperty( new ColorTweenProperty( propertyName, endValue ) );
	}


	public GoTweenConfig addTweenProperty( AbstractTweenProperty tweenProperty )
	{
		tweenProperties.Add( tweenProperty );
		return this;
	}


	public GoTweenConfig setEaseType( GoEaseType easeType )
	{
		this.easeType = easeType;
		return this;
	}


	public GoTweenConfig setUpdateType( GoUpdateType updateType )
	{
		propertyUpdateType = updateType;
		return this;
	}


	public GoTweenConfig onComplete( Action<AbstractGoTween> onComplete )
	{
		onCompleteHandler = onComplete;
		return this;
	}
}
