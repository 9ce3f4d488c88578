// Stand-in for the GoKit tween library: GoEaseType and the easing functions behind it.
using System;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	SineIn,
	SineOut,
	ElasticOut,
	SlowElasticOut
}


/// <summary>
/// Easing functions of the form (t, b, c, d): time, start value, change, duration. Each gives
/// exactly b at t = 0 and b + c at t = d.
/// </summary>
public static class GoEasing
{
	public static Func<float, float, float, float, float> forType( GoEaseType easeType )
	{
		Func<float, float, float, float, float> ease;
		switch( easeType )
		{
		case GoEaseType.SineIn: ease = sineIn; break;
		case GoEaseType.SineOut: ease = sineOut; break;
		case GoEaseType.ElasticOut: ease = elasticOut; break;
		case GoEaseType.SlowElasticOut: ease = slowElasticOut; break;
		default: ease = linear; break;
		}

		return ( t, b, c, d ) =>
		{
			if( t >= d ) return b + c;
			if( t <= 0f ) return b;
			return ease( t, b, c, d );
		};
	}


	private static float linear( float t, float b, float c, float d )
	{
		return c * t / d + b;
	}


	private static float sineIn( float t, float b, float c, float d )
	{
		return c - c * Mathf.Cos( t / d * Mathf.PI * 0.5f ) + b;
	}


	private static float sineOut( float t, float b, float c, float d )
	{
		return c * Mathf.Sin( t / d * Mathf.PI * 0.5f ) + b;
	}


	private static float elasticOut( float t, float b, float c, float d )
	{
		return elasticOut( t, b, c, d, 0.3f );
	}


	/// <summary>
	/// The same spring with a longer period, so it swings fewer times.
	/// </summary>
	private static float slowElasticOut( float t, float b, float c, float d )
	{
		return elasticOut( t, b, c, d, 0.6f );
	}


	/// <summary>
	/// Overshoots the end and settles on it with a decaying sine; period is a fraction of the
	/// duration.
	/// </summary>
	private static float elasticOut( float t, float b, float c, float d, float period )
	{
		float progress = t / d;
		// The amplitude halves every tenth of the duration (2^(-10 progress)).
		float decay = Mathf.Exp( -10f * 0.6931472f * progress );
		float phase = ( progress - period * 0.25f ) * ( 2f * Mathf.PI ) / period;
		return c * decay * Mathf.Sin( phase ) + c + b;
	}
}
