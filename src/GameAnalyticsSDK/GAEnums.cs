/*
 * Enumerations for the GameAnalyticsSDK namespace; every one starts at 1, so the value 0 names no
 * member.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5
	}

	public enum GAGender
	{
		Male = 1,
		Female = 2
	}

	public enum GAProgressionStatus
	{
		Start = 1,
		Complete = 2,
		Fail = 3
	}

	public enum GAResourceFlowType
	{
		Source = 1,
		Sink = 2
	}
}
