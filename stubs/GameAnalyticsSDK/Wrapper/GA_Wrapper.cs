// Stand-in for the GameAnalytics SDK: GA_Wrapper, the analytics service; prints each event as one line.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK.Wrapper
{
	public static class GA_Wrapper
	{
		public static void AddBusinessEvent( string currency, int amount, string itemType, string itemId, string cartType )
		{
			Send( "business " + currency + " " + amount + " " + itemType + " " + itemId + " cart " + cartType );
		}


		public static void AddBusinessEventWithReceipt( string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature )
		{
			Send( "business " + currency + " " + amount + " " + itemType + " " + itemId + " cart " + cartType + " store " + store + " receipt " + receipt + " signature " + signature );
		}


		public static void AddResourceEvent( GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId )
		{
			Send( "resource " + flowType + " " + currency + " " + Format( amount ) + " " + itemType + " " + itemId );
		}


		public static void AddProgressionEvent( GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03 )
		{
			Send( "progression " + progressionStatus + " " + Levels( progression01, progression02, progression03 ) );
		}


		public static void AddProgressionEventWithScore( GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score )
		{
			Send( "progression " + progressionStatus + " " + Levels( progression01, progression02, progression03 ) + " score " + score );
		}


		public static void AddDesignEvent( string eventName, float eventValue )
		{
			Send( "design " + eventName + " " + Format( eventValue ) );
		}


		public static void AddDesignEvent( string eventName )
		{
			Send( "design " + eventName );
		}


		public static void AddErrorEvent( GAErrorSeverity severity, string message )
		{
			Send( "error " + severity + " " + message );
		}


		/// <summary>
		/// The given levels joined with ':', for example "world1:level2".
		/// </summary>
		private static string Levels( string progression01, string progression02, string progression03 )
		{
			string levels = progression01;
			if( progression02 != null ) levels += ":" + progression02;
			if( progression03 != null ) levels += ":" + progression03;
			return levels;
		}


		private static string Format( float value )
		{
			return value.ToString( CultureInfo.InvariantCulture );
		}


		private static void Send( string text )
		{
			Debug.Log( "GameAnalytics: " + text );
		}
	}
}
