/*
 * Records progression events through GA_Wrapper. The six public overloads cover one to three
 * progression levels, with or without a score. All of them route into CreateEvent, which passes
 * null for unused levels and chooses the scored or unscored wrapper call.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Progression
    {
        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01)
        {
			CreateEvent(progressionStatus, progression01, null, null, null);
        }

        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
			CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
			CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

        /// <summary>
        /// With a score but a single level, levels two and three reach the wrapper as null, e.g.
        /// (status, "world1", 250) sends "world1", null, null, 250.
        /// </summary>
        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, int score)
        {
			CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
			CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
			CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }
		
		/// <summary>
		/// score is nullable so the overloads can mark that there is no score. An explicit score of
		/// 0 still arrives non-null and takes the scored path.
		/// </summary>
		private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
		{
			if (score != null)
            	GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, (int)score);
        	else 
            	GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
		}
    }
} // GameAnalytics
