// Stand-in for the Heyzap ad network SDK: HeyzapAds, the SDK's start-up calls.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start( string publisherId, int flags )
		{
			Debug.Log( "Heyzap: start publisher " + publisherId + " flags " + flags );
		}


		public static void ShowMediationTestSuite()
		{
			Debug.Log( "Heyzap: mediation test suite" );
		}
	}
}
