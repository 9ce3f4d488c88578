// Stand-in for the GoKit tween library: AbstractGoTween, the base of a running tween.
using System;

/// <summary>
/// Timing and state shared by tweens. A tween is finished once it has completed or been destroyed.
/// </summary>
public abstract class AbstractGoTween
{
	public float duration { get; protected set; }
	public float totalElapsedTime { get; protected set; }
	public GoTweenState state { get; protected set; }
	public GoUpdateType updateType { get; protected set; }

	protected Action<AbstractGoTween> _onComplete;


	internal bool isFinished
	{
		get { return state == GoTweenState.Complete || state == GoTweenState.Destroyed; }
	}


	/// <summary>
	/// Stops the tween where it is; onComplete is not called.
	/// </summary>
	public void destroy()
	{
		state = GoTweenState.Destroyed;
	}


	/// <summary>
	/// Advances the tween by deltaTime seconds.
	/// </summary>
	internal abstract void update( float deltaTime );
}
