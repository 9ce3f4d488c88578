/*
 * Records design events through GA_Wrapper. Both public overloads lead into CreateNewEvent, which
 * picks the wrapper overload by whether a value was given.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Design
    {
        public static void NewEvent (string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        public static void NewEvent (string eventName)
        {
            CreateNewEvent(eventName, null);
        }

        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            // A float converts implicitly to float?, so NewEvent(name, 0f) still sends a value.
            // Only the name-only overload passes null.
            if (eventValue != null)
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName, (float)eventValue);
            else
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName);
        }
    }
} // GameAnalytics
