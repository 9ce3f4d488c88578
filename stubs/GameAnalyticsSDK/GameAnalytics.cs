// Stand-in for the GameAnalytics SDK: GameAnalytics, the calls the game makes, passed on to the GA_* event classes.
using GameAnalyticsSDK.Events;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent( string eventName, float eventValue )
		{
			GA_Design.NewEvent( eventName, eventValue );
		}


		public static void NewProgressionEvent( GAProgressionStatus progressionStatus, string progression01 )
		{
			GA_Progression.NewEvent( progressionStatus, progression01 );
		}


		public static void NewProgressionEvent( GAProgressionStatus progressionStatus, string progression01, int score )
		{
			GA_Progression.NewEvent( progressionStatus, progression01, score );
		}
	}
}
