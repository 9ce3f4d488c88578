/*
 * Forwards a resource event, with its flow type, currency, amount and item, unchanged to
 * GA_Wrapper in one call.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Resource
    {
        public static void NewEvent (GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddResourceEvent(flowType, currency, amount, itemType, itemId);
        }
    }
} // GameAnalytics
