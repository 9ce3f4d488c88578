// Stand-in for the Heyzap ad network SDK: HZInterstitialAd, full-screen ads; answers reach the listener at once.
using UnityEngine;

namespace Heyzap
{
	/// <summary>
	/// Fetch makes an ad available; Show uses it up ("show", then "hide"), or answers "failed"
	/// when there is none.
	/// </summary>
	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		private const string TAG = "default";

		private static AdDisplayListener _listener;
		private static bool _available;


		public static void SetDisplayListener( AdDisplayListener listener )
		{
			_listener = listener;
		}


		public static void Fetch()
		{
			Debug.Log( "Heyzap: interstitial fetch" );
			_available = true;
			Notify( "available" );
		}


		public static bool IsAvailable()
		{
			return _available;
		}


		public static void Show()
		{
			Debug.Log( "Heyzap: interstitial show" );
			if( !_available )
			{
				Notify( "failed" );
				return;
			}

			_available = false;
			Notify( "show" );
			Notify( "hide" );
		}


		private static void Notify( string adState )
		{
			if( _listener != null )
			{
				_listener( adState, TAG );
			}
		}
	}
}
