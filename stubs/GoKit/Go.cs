// Stand-in for the GoKit tween library: Go, the entry point that starts tweens and updates them every frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts tweens and runs them. One instance lives on a hidden GameObject kept across scene loads;
/// it is made on first use and made again when it has been destroyed.
/// </summary>
public class Go : MonoBehaviour
{
	private static Go _instance;

	private List<GoTween> _tweens = new List<GoTween>();


	private static Go instance
	{
		get
		{
			// Unity-style null: also true when the object has been destroyed.
			if( _instance == null )
			{
				GameObject updaterObject = new GameObject( "GoKit" );
				DontDestroyOnLoad( updaterObject );
				_instance = updaterObject.AddComponent<Go>();
			}

			return _instance;
		}
	}


	/// <summary>
	/// Tweens the properties in config on target over duration seconds. Start values are read on
	/// the tween's first update.
	/// </summary>
	public static GoTween to( object target, float duration, GoTweenConfig config )
	{
		GoTween tween = new GoTween( target, duration, config );
		instance._tweens.Add( tween );
		return tween;
	}


	/// <summary>
	/// Stops every tween on target without calling its onComplete.
	/// </summary>
	public static void killAllTweensWithTarget( object target )
	{
		if( _instance == null )
		{
			return;
		}

		foreach( GoTween tween in _instance._tweens )
		{
			if( tween.target == target )
			{
				tween.destroy();
			}
		}
	}


	void Update()
	{
		// Tweens started during this loop (from an onComplete) get their first update next frame,
		// and finished ones are removed only after the loop.
		int count = _tweens.Count;
		try
		{
			for( int i = 0; i < count; i++ )
			{
				GoTween tween = _tweens[i];
				if( tween.isFinished )
				{
					continue;
				}

				// A tween on a destroyed object is dropped without finishing.
				if( tween.target is Object unityTarget && unityTarget == null )
				{
					tween.destroy();
					continue;
				}

				float deltaTime = ( tween.updateType == GoUpdateType.TimeScaleIndependentUpdate ) ? Time.unscaledDeltaTime : Time.deltaTime;
				tween.update( deltaTime );
			}
		}
		finally
		{
			_tweens.RemoveAll( t => t.isFinished );
		}
	}
}
