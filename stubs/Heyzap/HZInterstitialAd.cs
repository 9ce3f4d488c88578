// Stand-in for the Heyzap ad network SDK: HZInterstitialAd, full-screen ads.
namespace Heyzap
{
	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		private static readonly HZAdUnit _unit = new HZAdUnit( "interstitial", "show", "audio_starting", "audio_finished", "hide" );

		public static void SetDisplayListener( AdDisplayListener listener )
		{
			_unit.SetListener( ( state, tag ) => listener( state, tag ) );
		}

		public static void Fetch()
		{
			_unit.Fetch();
		}

		public static bool IsAvailable()
		{
			return _unit.Available;
		}

		public static void Show()
		{
			_unit.Show();
		}
	}
}
