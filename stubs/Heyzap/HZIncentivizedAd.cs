// Stand-in for the Heyzap ad network SDK: HZIncentivizedAd, rewarded video ads, always watched to the end.
namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		private static readonly HZAdUnit _unit = new HZAdUnit( "incentivized", "show", "audio_starting", "incentivized_result_complete", "audio_finished", "hide" );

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
