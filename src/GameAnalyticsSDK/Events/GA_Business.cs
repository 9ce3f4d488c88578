/*
 * Static entry points that forward business events straight to GA_Wrapper. One sends a Google Play
 * receipt and signature, and the other sends none.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Business
    {
        public static void NewEventGooglePlay ( string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The store name is fixed as "google_play", so this overload only records Google Play
            // receipts.
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature);
        }

        public static void NewEvent ( string currency, int amount, string itemType, string itemId, string cartType)
        {
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
    }
} // GameAnalytics
