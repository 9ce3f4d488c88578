// Stand-in for the Heyzap ad network SDK: HZBannerAd and HZBannerShowOptions, the banner; answers reach the listener at once.
using UnityEngine;

namespace Heyzap
{
	public class HZBannerShowOptions
	{
		/// <summary>
		/// "top" or "bottom".
		/// </summary>
		public string Position = "bottom";
	}


	/// <summary>
	/// ShowWithOptions always loads a banner ("loaded"); Destroy removes it.
	/// </summary>
	public static class HZBannerAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		private const string TAG = "default";

		private static AdDisplayListener _listener;


		public static void SetDisplayListener( AdDisplayListener listener )
		{
			_listener = listener;
		}


		public static void ShowWithOptions( HZBannerShowOptions options )
		{
			Debug.Log( "Heyzap: banner show " + options.Position );
			if( _listener != null )
			{
				_listener( "loaded", TAG );
			}
		}


		public static void Destroy()
		{
			Debug.Log( "Heyzap: banner destroy" );
		}
	}
}
