/*
 * Passes an error event's severity and message unchanged to GA_Wrapper through a private helper
 * that adds no checks.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Error
    {
        public static void NewEvent ( GAErrorSeverity severity, string message)
        {
			CreateNewEvent ( severity, message);
        }
		
		private static void CreateNewEvent(GAErrorSeverity severity, string message)
		{
			GameAnalyticsSDK.Wrapper.GA_Wrapper.AddErrorEvent(severity, message);
		}
    }
} // GameAnalytics
