/// <summary>
/// Option enums for the Go tween library: duplicate-property rule, log level, look-at target, loop
/// style, shake channels, smoothing, spline kind, tween state and update timing. GoShakeType is a
/// flags enum whose bits combine.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}

public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

[System.Flags]
public enum GoShakeType
{
	Position = 1,
	Scale = 2,
	Eulers = 4
}

public enum GoSmoothingType
{
	Lerp,
	Slerp
}

public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}

public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}

public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
